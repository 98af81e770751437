/*
 * Plain data holder with a single public integer, order.
 */
using UnityEngine;

public class NekonabeData
{
	public int order;
}

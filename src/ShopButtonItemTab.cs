/*
 * Shop button carrying a payment type value, which is zero by default.
 */
using UnityEngine;

public class ShopButtonItemTab : ShopButton
{
	public int paymentType = 0;
}

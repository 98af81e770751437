/// <summary>
/// Next button of the accessory gacha result: runs the prize's callback once, as ButtonBirthNext does.
/// </summary>
public class ButtonAccessoryGachaResultNext : ButtonBirthNext
{
	public void setCallback(AccessoryGachaResultStatus.OnFinish callback)
	{
		base.setCallback(new BirthStatus.OnFinish(callback));
	}
}

/*
 * Builds a cat's traits from a scan's plugin result: the colour code becomes a colour name, which
 * then picks a birth colour code, and the df value is ranked separately for stars and for fish.
 * The colour name must be set before the birth code, because that lookup switches on it. Unknown
 * colour codes throw. The unusable flag combines the not-found code with the tutorial state read
 * from saved user data.
 */
using System;
using UnityEngine;

[System.Serializable]
public class CatFaceDetectResult
{
    public string colorType;

    public int catRateStarCount;//星いくつに割り当てるか　5が最高

    public int fishNeed;

	public int colorCodeForBirth;
	public bool colorImpossibleFlg;

	private static System.Collections.Generic.Dictionary<string, int> tb ;


	/// <summary>
	/// Reads the saved "camera_tutorial" value, giving 0 when none is stored; the constructor
	/// treats 0 as an unfinished tutorial.
	/// </summary>
	public int FinishCameraTutotial {
		get {
			return LoadDataBase<UserData>.Instance.userData.getValue<int>("camera_tutorial",0);
		}
	}


    public CatFaceDetectResult(PluginReturnValue pluginReturnValue)
    {
        colorType       = generateColorType(pluginReturnValue.colorTypeCode);
        catRateStarCount= getStarCount(pluginReturnValue.dfValue);
        fishNeed        = getFishNeed(pluginReturnValue.dfValue);
		colorCodeForBirth = getColorCodeForBirth(colorType);
		// A code of 999 is marked unusable even though it still received a random colour, and so
		// is a perfect rating before the tutorial is finished.
		if(pluginReturnValue.colorTypeCode == 999 || (FinishCameraTutotial == 0 && catRateStarCount == 5)){
			colorImpossibleFlg = true;
		}
		else{
			colorImpossibleFlg = false;
		}

		Debug.Log("DEV: pluginReturnValue.dfValue"+ pluginReturnValue.dfValue+" getCatRateRank " + getCatRateRank(pluginReturnValue.dfValue));

	}

    private static string generateColorType(int pluginReturnColorCode)
    {
        switch (pluginReturnColorCode)
        {
		case 999:
			Debug.Log("================ Color of this cat is [NOT_FOUND] ");//Base color is not found, so we have to guess to generate the color_name
			string[] colorTypes_SP = { "青・灰", "黒", "茶", "ピンク", "白" };
			var random_SP = new System.Random();
			return colorTypes_SP[random_SP.Next(0, colorTypes_SP.Length)];

        case 0:
            string[] colorTypes = { "青・灰", "黒", "茶", "ピンク", "白"};
            var random = new System.Random();
            return colorTypes[random.Next(0, colorTypes.Length)];

        case 2:
            return "青・灰";
        case 6:
            return "青・灰";

        case 3:
            return "黒";

        case 4:
            return "茶";

        case 5:
            return "ピンク";

        case 1:
            return "白";

        default:
            throw new Exception();

        }
    }

    private static int getStarCount(double dfValue)
    {
        int[] array = { 1, 2, 3, 4, 5};
        int result = array[getCatRateRank(dfValue)];
        return result;
    }

    private static int getFishNeed(double dfValue)
    {
        int[] array = { 1, 1, 2, 3, 5 };
        int result = array[getCatRateRank(dfValue)];
        return result;
    }

    /// <summary>
    /// Returns the index of the first threshold the value is below. For example, 1.6 is not below
    /// 0.2 or 1.5 but is below 1.8, giving rank 2, so 3 stars and 2 fish.
    /// </summary>
    private static int getCatRateRank(double dfValue)
    {
        double[] array = { 0.2, 1.5, 1.8, 2.0, Double.MaxValue };

        int sidesIndex = 0;
        for (sidesIndex = 0; sidesIndex < array.Length; sidesIndex++)
        {
            if(dfValue < array[sidesIndex])
            {
                break;
            }
        }
        return sidesIndex;
    }

	private static int getColorCodeForBirth(string _colorType)
	{
		switch (_colorType) {
		case "青・灰":
				var random = new System.Random();
				// Next(0,100) yields 0 to 99, so 51 to 99 give code 2 and 0 to 50 give code 5.
				int result = random.Next(0, 100 ) > 50 ? 2 : 5;
				return result;

		case"黒":
				return 4;

		case "茶":
				return 1;

		case "ピンク":
				return 3;

		case "白":
				return 6;
		default:
				throw new Exception();

		}
	}

}

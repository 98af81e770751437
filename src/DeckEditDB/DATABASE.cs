/*
 * Base of the DeckEditDB rows: converts server values, called as DATABASE.toInt(..) or unqualified.
 */
namespace DeckEditDB
{
		public class DATABASE
		{
				public static int toInt (object obj)
				{
						return int.Parse (obj.ToString ());
				}

				public static string toString (object obj)
				{
						return (obj == null) ? string.Empty : obj.ToString ();
				}

				// true/false, or an int that is true when not 0
				public static bool toBool (object obj)
				{
						bool value;
						return bool.TryParse (obj.ToString (), out value) ? value : toInt (obj) != 0;
				}
		}
}

/// <summary>
/// Info button on a ReserveCat; ReserveZone assigns its CB_ACTION, ReserveCat its TOUCH_ENABLE.
/// </summary>
public class DeckEditCatInfoButton : DeckEditButton
{
}

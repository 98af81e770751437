/// <summary>
/// Auto deck button; DeckEditMain assigns its CB_ACTION.
/// </summary>
public class DeckEditButtonAuto : DeckEditButton
{
}

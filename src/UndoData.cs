/// <summary>
/// One step of the undo stack: the block the ball stood on before the move and the card played.
/// </summary>
public class UndoData
{
    public ABlock PrevPosition { get; private set; }
    public Card Card { get; private set; }

    public UndoData(ABlock prevPosition, Card card)
    {
        PrevPosition = prevPosition;
        Card = card;
    }
}

/// <summary>
/// Selects AND (0) or OR (1) as the logical operator.
/// </summary>
public enum ELogicOperator
{
    AND = 0,
    OR = 1
}

/// <summary>
/// Pip's facing. NONE means "any": a command or placement with NONE keeps the current facing.
/// </summary>
public enum Directions
{
    NONE,
    LEFT,
    RIGHT
}

/// <summary>
/// The project's name for the ex2D sprite font (text, scale); it adds nothing to exSpriteFont.
/// </summary>
public class SpriteFont : exSpriteFont {
}

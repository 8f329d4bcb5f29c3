/// <summary>
/// Names the four working-area corners the frame can be placed at.
/// </summary>
public enum ScreenCorner
{
   BottomRight,
   TopRight,
   TopLeft,
   BottomLeft
}

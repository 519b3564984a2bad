/*
 * Names two screen corners: bottom left and top right.
 */
namespace Quesadilla.Classes.Configuration
{
    public enum PopupLocationType
    {
        BottomLeft,
        TopRight
    }
}

/*
 * Direction and label-side options for the floating action button views.
 */
namespace ru.meldenix.customs.handbook.Views.Fab
{
	public enum ExpandDirection
	{
        Up, Down, Left, Right
	}

    public enum LabelPosition
    {
        Left, Right
    }
}

namespace ru.meldenix.customs.handbook.Common
{
    /// <summary>
    /// Told by a list adapter that the rows at firstPosition and secondPosition were swapped by
    /// dragging.
    /// </summary>
    public interface IOnSwapCallBack
    {
        void OnSwap(int firstPosition, int secondPosition);
    }
}

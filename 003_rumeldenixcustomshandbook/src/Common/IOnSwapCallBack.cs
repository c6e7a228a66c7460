namespace ru.meldenix.customs.handbook.Common
{
    /// <summary>
    /// Told by a list adapter that the rows at p0 and p1 were swapped by dragging.
    /// </summary>
    public interface IOnSwapCallBack
    {
        void OnSwap(int p0, int p1);
    }
}

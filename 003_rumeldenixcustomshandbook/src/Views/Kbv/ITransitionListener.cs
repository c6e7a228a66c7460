namespace ru.meldenix.customs.handbook.Views.Kbv
{
  /// <summary>
  /// Listens for transition starting and ending events.
  /// </summary>
  public interface ITransitionListener
  {
    /// <summary>
    ///  Called when a transition has started.
    /// </summary>
    /// <param name="transition"></param>
    void OnTransitionStart(Transition transition);

    /// <summary>
    /// Called when a transition has finished.
    /// </summary>
    /// <param name="transition"></param>
    void OnTransitionEnd(Transition transition);
  }
}

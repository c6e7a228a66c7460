namespace ru.meldenix.customs.handbook.Models
{
    /// <summary>
    /// Root of the qualifier models: the row id and the name that every list shows.
    /// </summary>
    public abstract class BaseQualifierModel : Java.Lang.Object
    {
        public int _id { get; set; }

        public string Name { get; set; }
    }
}

/*
 * Explanation row: an integer _id and its Explanation text.
 */
using SQLite;
using Java.Lang;

namespace ru.meldenix.customs.handbook.Models
{
    public class ExplanationsModel: IExplanationsModel
  {
    public int _id { get; set; }

    public string Explanation { get; set; }
  }
}

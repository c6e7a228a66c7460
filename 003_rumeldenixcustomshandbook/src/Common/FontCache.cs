/*
 * A lazily created singleton that loads sixteen Roboto typefaces from the app's assets once. It
 * keeps them in a dictionary keyed by font name and also copies each one into the matching static
 * field of Fonts.Roboto. GetTypeface turns a Roboto id constant into a dictionary key and returns
 * the loaded typeface. Until GetFontCache has been called once, the Roboto static fields are still
 * null, so code that reads them relies on that call having been made first.
 */
using Android.Content;
using Android.Graphics;
using Java.Lang;
using System.Collections.Generic;
using Exception = System.Exception;

namespace ru.meldenix.customs.handbook.Common
{
  // ReSharper disable once InconsistentNaming
  public sealed class FontCache
  {
    /// <summary>
    /// volatile, together with the double check in GetFontCache, lets the unlocked read see a fully
    /// built instance, so only the first callers ever take the lock.
    /// </summary>
    private static volatile FontCache _instance;
    private static readonly object SyncRoot = new Object();

    private readonly Dictionary<string, Typeface> _dictionary;

    /// <summary>
    /// The context is used only by the call that builds the instance; later calls ignore it. If the
    /// constructor throws, _instance stays null and the next call tries again.
    /// </summary>
    public static FontCache GetFontCache(Context context)
    {
      if (_instance == null)
      {
        lock (SyncRoot)
        {
          if (_instance == null)
            _instance = new FontCache(context);
        }
       }
      return _instance;
    }

    public Typeface GetTypeface(int typefaceId)
    {
      string fontId;
      // The cases follow the Roboto constants. For example, 4 (RobotoBoldCondensed) maps to
      // "RobotoCondensed-Bold" and 6 (RobotoCondensed) to "RobotoCondensed-Regular". Any id
      // outside 0 to 15 throws.
      switch (typefaceId)
      {
        case 0:
          fontId = "Roboto-Black";
          break;
        case 1:
          fontId = "Roboto-BlackItalic";
          break;
        case 2:
          fontId = "Roboto-Bold";
          break;
        case 3:
          fontId = "Roboto-BoldItalic";
          break;
        case 4:
          fontId = "RobotoCondensed-Bold";
          break;
        case 5:
          fontId = "RobotoCondensed-BoldItalic";
          break;
        case 6:
          fontId = "RobotoCondensed-Regular";
          break;
        case 7:
          fontId = "RobotoCondensed-Italic";
          break;
        case 8:
          fontId = "Roboto-Italic";
          break;
        case 9:
          fontId = "Roboto-Light";
          break;
        case 10:
          fontId = "Roboto-LightItalic";
          break;
        case 11:
          fontId = "Roboto-Medium";
          break;
        case 12:
          fontId = "Roboto-MediumItalic";
          break;
        case 13:
          fontId = "Roboto-Regular";
          break;
        case 14:
          fontId = "Roboto-Thin";
          break;
        case 15:
          fontId = "Roboto-ThinItalic";
          break;
        default:
          throw new Exception(string.Format("GetTypeface error: <typefaceId> [{0}] out of range", typefaceId));
      }

      // The constructor adds all sixteen keys, so every valid id finds its typeface. The null
      // branch only guards the lookup.
      return _dictionary.ContainsKey(fontId) ? _dictionary[fontId] : null;
    }

    /// <summary>
    /// Each font is read from "fonts/&lt;name&gt;.ttf". Dictionary.Add throws on a repeated key, so
    /// each name may appear only once in this sequence.
    /// </summary>
    private FontCache(Context context)
    {
      _dictionary = new Dictionary<string, Typeface>();
      var typefaceTtf = Typeface.CreateFromAsset(context.Assets, "fonts/Roboto-Black.ttf");
      _dictionary.Add("Roboto-Black", typefaceTtf);
      Fonts.Roboto.SRobotoBlack = typefaceTtf;
      typefaceTtf = Typeface.CreateFromAsset(context.Assets, "fonts/Roboto-BlackItalic.ttf");
      _dictionary.Add("Roboto-BlackItalic", typefaceTtf);
      Fonts.Roboto.SRobotoBlackItalic = typefaceTtf;
      typefaceTtf = Typeface.CreateFromAsset(context.Assets, "fonts/Roboto-Bold.ttf");
      _dictionary.Add("Roboto-Bold", typefaceTtf);
      Fonts.Roboto.SRobotoBold = typefaceTtf;
      typefaceTtf = Typeface.CreateFromAsset(context.Assets, "fonts/RobotoCondensed-Bold.ttf");
      _dictionary.Add("RobotoCondensed-Bold", typefaceTtf);
      Fonts.Roboto.SRobotoBoldCondensed = typefaceTtf;
      typefaceTtf = Typeface.CreateFromAsset(context.Assets, "fonts/RobotoCondensed-BoldItalic.ttf");
      _dictionary.Add("RobotoCondensed-BoldItalic", typefaceTtf);
      Fonts.Roboto.SRobotoBoldCondensedItalic = typefaceTtf;
      typefaceTtf = Typeface.CreateFromAsset(context.Assets, "fonts/Roboto-BoldItalic.ttf");
      _dictionary.Add("Roboto-BoldItalic", typefaceTtf);
      Fonts.Roboto.SRobotoBoldItalic = typefaceTtf;
      typefaceTtf = Typeface.CreateFromAsset(context.Assets, "fonts/RobotoCondensed-Regular.ttf");
      _dictionary.Add("RobotoCondensed-Regular", typefaceTtf);
      Fonts.Roboto.SRobotoCondensed = typefaceTtf;
      typefaceTtf = Typeface.CreateFromAsset(context.Assets, "fonts/RobotoCondensed-Italic.ttf");
      _dictionary.Add("RobotoCondensed-Italic", typefaceTtf);
      Fonts.Roboto.SRobotoCondensedItalic = typefaceTtf;
      typefaceTtf = Typeface.CreateFromAsset(context.Assets, "fonts/Roboto-Italic.ttf");
      _dictionary.Add("Roboto-Italic", typefaceTtf);
      Fonts.Roboto.SRobotoItalic = typefaceTtf;
      typefaceTtf = Typeface.CreateFromAsset(context.Assets, "fonts/Roboto-Light.ttf");
      _dictionary.Add("Roboto-Light", typefaceTtf);
      Fonts.Roboto.SRobotoLight = typefaceTtf;
      typefaceTtf = Typeface.CreateFromAsset(context.Assets, "fonts/Roboto-LightItalic.ttf");
      _dictionary.Add("Roboto-LightItalic", typefaceTtf);
      Fonts.Roboto.SRobotoLightItalic = typefaceTtf;
      typefaceTtf = Typeface.CreateFromAsset(context.Assets, "fonts/Roboto-Medium.ttf");
      _dictionary.Add("Roboto-Medium", typefaceTtf);
      Fonts.Roboto.SRobotoMedium = typefaceTtf;
      typefaceTtf = Typeface.CreateFromAsset(context.Assets, "fonts/Roboto-MediumItalic.ttf");
      _dictionary.Add("Roboto-MediumItalic", typefaceTtf);
      Fonts.Roboto.SRobotoMediumItalic = typefaceTtf;
      typefaceTtf = Typeface.CreateFromAsset(context.Assets, "fonts/Roboto-Regular.ttf");
      _dictionary.Add("Roboto-Regular", typefaceTtf);
      Fonts.Roboto.SRobotoRegular = typefaceTtf;
      typefaceTtf = Typeface.CreateFromAsset(context.Assets, "fonts/Roboto-Thin.ttf");
      _dictionary.Add("Roboto-Thin", typefaceTtf);
      Fonts.Roboto.SRobotoThin = typefaceTtf;
      typefaceTtf = Typeface.CreateFromAsset(context.Assets, "fonts/Roboto-ThinItalic.ttf");
      _dictionary.Add("Roboto-ThinItalic", typefaceTtf);
      Fonts.Roboto.SRobotoThinItalic = typefaceTtf;
    }
  }
}

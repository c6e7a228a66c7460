#pragma warning disable 1591

namespace ru.meldenix.customs.handbook
{
	public class Resource : _Microsoft.Android.Resource.Designer.ResourceConstant
	{
		public Resource()
		{
		}
	}
}
#pragma warning restore 1591

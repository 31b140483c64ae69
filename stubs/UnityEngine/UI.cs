// Stand-in for the Unity engine's UnityEngine.UI namespace (not the engine's code): only a Text that holds its
// string, so that the namespace exists for the files that import it.
namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text = "";
	}
}

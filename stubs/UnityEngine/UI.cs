// A stand-in for Unity's UI, which is not rebuilt here: the one label member that the scripts use.
namespace UnityEngine.UI;

public class Text : Component {

    public string text;
}

/// <summary>
/// Holds no state or behaviour; it declares only a public parameterless constructor.
/// </summary>
public class DWInspectorExtensionPreference
{
    //============================================================
    public DWInspectorExtensionPreference()
    {
    }
}

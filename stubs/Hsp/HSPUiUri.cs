// Stand-in for the HSP SDK's portal page address (HSPUiUri): a page name and its parameters.
using System.Collections.Generic;

public class HSPUiUri
{
    private string m_name;
    private List<KeyValuePair<string, string>> m_parameters = new List<KeyValuePair<string, string>>();

    public HSPUiUri(string name)
    {
        m_name = name;
    }

    public void SetParameter(string key, string value)
    {
        m_parameters.Add(new KeyValuePair<string, string>(key, value));
    }

    public override string ToString()
    {
        string text = m_name;
        foreach (KeyValuePair<string, string> parameter in m_parameters)
        {
            text += " " + parameter.Key + "=" + parameter.Value;
        }
        return text;
    }
}

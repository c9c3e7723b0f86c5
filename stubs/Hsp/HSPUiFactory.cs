// Stand-in for the HSP SDK's portal page factory (HSPUiFactory).
public static class HSPUiFactory
{
    public static HSPUiUri GetUiUri(string name)
    {
        return new HSPUiUri(name);
    }
}

// Stand-in for the ex2D sprite plug-in's namespaces (no plug-in here): callers say `using ex2D; using ex2D.detail;`.
namespace ex2D
{
    /// <summary>Placeholder so the namespace exists; the plug-in's types are global.</summary>
    internal static class NamespacePlaceholder { }
}

namespace ex2D.detail
{
    /// <summary>Placeholder so the namespace exists.</summary>
    internal static class NamespacePlaceholder { }
}

// Stand-in for the HighlightingSystem, BMSound and SimpleInfinityScroll plug-ins: their namespaces only, so their usings resolve.
namespace HighlightingSystem { }
namespace BMSound { }
namespace SimpleInfinityScroll { }

// Stand-in for the namespaces the scripts import from packages that are not here; each needs one type for `using` to compile.
namespace mygame { class Placeholder { } }
namespace SpineFramework { class Placeholder { } }
namespace SalonUty { class Placeholder { } }
namespace ActionKit { class Placeholder { } }
namespace ArabicSupport { class Placeholder { } }
namespace Google2u { class Placeholder { } }

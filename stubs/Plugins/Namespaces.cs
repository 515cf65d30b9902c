// Stands in for plug-in namespaces the scripts import but take nothing from; each holds one unused placeholder so the namespace exists.
namespace Spine { class Placeholder { } }
namespace Proto3 { class Placeholder { } }
namespace Evlalio { class Placeholder { } }
namespace Entitas { class Placeholder { } }
namespace com.GalvaNix.sns { class Placeholder { } }
namespace com.Zenvozo.zombieio { class Placeholder { } }
namespace SimpleJSON { class Placeholder { } }

// Namespaces that files import but take nothing from. Those imported from other assemblies hold
// an empty class, because only namespaces with a type reach the metadata.
namespace EvmeNex.UIReader.Controller { }
namespace EvmeNex.VersionData { }
namespace EvmeNex.UIReader.Model.LocalizationModel { }
namespace EvmeNex.Shell { }
namespace EvmeNex.Results { }
namespace EvmeNex.Paint { }
namespace EvmeNex.Forms { }
namespace EvmeNex.UIReader.Model.GenericView { public static class GenericViewAnchor { } }
namespace EvmeNex.WorkbookDesigner { public static class WorkbookDesignerAnchor { } }
namespace EvmeNex.UIState { public static class UIStateAnchor { } }

// Namespaces of the service layer that first-commit files import and that hold no type the program uses: declared
// here so that every first-commit using line stays. (Base.Service.Client.Base.Tables.Generated is left out: a namespace
// Base.Service.Client.Base would hide the root namespace Base inside Base.Service.Client.)
namespace Base.Service.Client.Generated { }
namespace Base.Service.Client.Tables.Generated { }
namespace Base.Service.Proxy { }
namespace Base.Service.Factory { }
namespace Base.Service.CInputFilter { }

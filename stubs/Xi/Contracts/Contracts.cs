// Stand-in for the Xi contracts (no Xi assembly can be had here): the service contracts the
// client names by type. Only their names are used; the in-memory servers implement no WCF service.
namespace Xi.Contracts
{
    /// <summary>Contract of the endpoints that read data.</summary>
    public interface IRead { }

    /// <summary>Contract of the endpoints that write data.</summary>
    public interface IWrite { }

    /// <summary>Contract of the endpoints that the client polls for changes.</summary>
    public interface IPoll { }

    /// <summary>Contract of the endpoints through which the server calls the client back.</summary>
    public interface IRegisterForCallback { }
}

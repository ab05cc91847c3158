/*
 * Declares one member, CreateConnection, which returns a string.
 */
namespace ObriVan.Interfaces {
    public interface IDBInterface {
        string CreateConnection();
    }
}

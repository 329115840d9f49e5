// Stand-in for Unity IAP's UnityEngine.Purchasing.Extension: the base interfaces of store
// configurations and store extensions.
namespace UnityEngine.Purchasing.Extension
{
	public interface IStoreConfiguration { }

	public interface IStoreExtension { }
}

/*
 * Lets an item turn itself into a SimpleJSON node and read its state back from one.
 */
using SimpleJSON;
namespace Market {
    public interface IItemStorageable {
        JSONNode Node();
        void Parse(JSONNode node);
    }
}

/*
 * Declares the contracts for objects that load from and save to a DBContext, objects that delete
 * themselves, child objects given a parent, and the handler signature for save notifications.
 */
namespace SpectDB
{
    public interface ICollectionObject<TIDType, TDBType>
    {
        TIDType DBId { get; }


        event CollectionObjectSaveHandler OnSave;

        void LoadFromDB(DBContext context, TDBType dbObj);
        void SaveToDB(DBContext context, TDBType dbObj);
    }

    public interface IDBCollectionObject<T, IdT>
    {
        IdT DBId { get; }
        T SaveToDB(DBContext context);
        void DeleteFromDB(DBContext context);
    }

    public interface IDBChildObject<TParent> where TParent : class
    {
        void SetParent(TParent parent);
    }

    public delegate void CollectionObjectSaveHandler(object sender, DBContext existingContext);
}

// Stand-in for the job library's job attachments and job-query results: declarations only, which the
// plug-in's attachments tab (ctrlJobAttachments) and job list (frmJobListView) use; the job-database
// stand-in's job and job manager implement them.
namespace ESRI.ArcGIS.JTX
{
  public enum jtxFileStorageType
  {
    jtxStoreAsLink,
    jtxStoreAsURL,
    jtxStoreInDB,
  }

  public interface IJTXAttachment
  {
    int ID { get; }
    // The linked path, the URL, or the stored file's name.
    string FileReference { get; }
    jtxFileStorageType StorageType { get; }
    // Writes a file stored in the database to path.
    void RetrieveFile(string path);
  }

  public interface IJTXAttachmentSet
  {
    int Count { get; }
    IJTXAttachment this[int index] { get; }
  }

  public interface IJTXJobAttachments
  {
    IJTXAttachmentSet Attachments { get; }
    // jtxStoreInDB copies the file at fileReference into the database.
    IJTXAttachment AddAttachment(string fileReference, jtxFileStorageType storageType);
    void DeleteAttachment(int attachmentID);
  }

  public interface IJTXJobManager2
  {
    // The jobs that the query's where-clause selects; an invalid query throws.
    IJTXJobSet ExecuteQuery(IJTXJobQuery pQuery);
  }

  public interface IJTXJobSet
  {
    int Count { get; }
    IJTXJob this[int index] { get; }
  }
}

using System.Collections;

namespace LorleNo.SelectAttachementForm
{
  public class VariableAttachmentUploaderFactoryFactory
  {
    /// <summary>
    /// Creates an instance of IDefineAVariableAttachmentUploader
    /// </summary>
    /// <param name="userVariables"></param>
    /// <param name="attachments"></param>
    /// <returns>An AllVariableAttachmentsUploader if we can send all of the attachments in one go. Otherwise returns a ChunkedVariableAttachmentsUploader</returns>
    public IDefineAVariableAttachmentUploader Create(UserVariables userVariables, ICollection attachments)
    {
      // Falls back to a size of 1 when the service is not available.
      var chunkingSize = 1; // Just in case something goes wrong
      if (userVariables != null &&
          userVariables.wsMessageHandling != null)
      {
        chunkingSize = userVariables.wsMessageHandling.GetUploadChunkingSize();
      }

      if (CanSendAttachmentsInOneGo(chunkingSize, attachments))
      {
        return new AllVariableAttachmentsUploader();
      }

      // The chunk size comes from the service, and the chunked uploader throws if it is not
      // positive.
      return new ChunkedVariableAttachmentsUploader(chunkingSize);
    }

    private static bool CanSendAttachmentsInOneGo(int chunkSize, ICollection attachments)
    {
      // Null or a count no larger than the chunk size goes in one call. With chunk size 5, five
      // attachments need one call and six are chunked.
      return attachments == null || 
             !(attachments.Count > chunkSize);
    }
  }
}

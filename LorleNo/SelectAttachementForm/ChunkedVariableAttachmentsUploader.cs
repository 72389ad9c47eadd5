/*
 * Uploads a message's variable attachments in batches of a fixed size, with one web-service call
 * per batch. Process splits the list with ChunkAttachments and passes each batch's position as two
 * flags: whether batches were sent before it and whether more follow.
 */
using System;
using System.Collections.Generic;
using Talvenia.General;
using Talvenia.Messages;

namespace LorleNo.SelectAttachementForm
{
  public class ChunkedVariableAttachmentsUploader : IDefineAVariableAttachmentUploader
  {
    private int chunkSize;

    public ChunkedVariableAttachmentsUploader(int chunkSize)
    {
      if (chunkSize <= 0)
      {
        // The rejected size travels in the exception's Data under "ChunkSize".
        throw new ArgumentException("Chunk size must be greater than zero!") { Data = { { "ChunkSize", chunkSize } } };
      }
      this.chunkSize = chunkSize;
    }

    public void Process(UserVariables userVariables, List<VariableAttachmentContents> attachments)
    {
      // A null or empty list makes no service call at all.
      if (attachments == null || attachments.Count == 0)
      {
        return;
      }

      var chunkedAttachments = ChunkAttachments(attachments);
      var lastChunkNumber = chunkedAttachments.Count - 1;
      // With chunkSize 2 and five attachments the batches hold 2, 2 and 1 items and are sent with
      // flags (false, true), (true, true) and (true, false); a single batch is sent with (false,
      // false).
      for (var i = 0; i <= lastChunkNumber; i++)
      {
        userVariables.wsMessageHandling.UploadVariableAttachmentsForMessage(
          userVariables.Credential.ToObjectArray(),
          userVariables.EmailMessage.MessageID,
          userVariables.SCSerialization.Serialize(chunkedAttachments[i]), // Sending a List, which is IEnumerable
          i > 0,
          i < lastChunkNumber
          );
      }
    }

    private List<List<VariableAttachmentContents>> ChunkAttachments(IEnumerable<VariableAttachmentContents> attachments)
    {
      if (attachments == null)
      {
        throw new ArgumentNullException("attachments");
      }

      var currentSize = 0;
      var chunkedAttachments = new List<List<VariableAttachmentContents>>();
      var currentChunk = new List<VariableAttachmentContents>();
      foreach (var attachment in attachments)
      {
        currentChunk.Add(attachment);

        currentSize++;
        // A chunk is closed as soon as it reaches chunkSize, so every chunk but the last is full.
        if (currentSize >= chunkSize)
        {
          chunkedAttachments.Add(currentChunk);
          currentChunk = new List<VariableAttachmentContents>();
          currentSize = 0;
        }
      }

      // Keeps the partial remainder; when the count divides evenly this is skipped, so no empty
      // chunk is ever sent.
      if (currentChunk.Count != 0)
      {
        chunkedAttachments.Add(currentChunk);
      }

      return chunkedAttachments;
    }
  }
}

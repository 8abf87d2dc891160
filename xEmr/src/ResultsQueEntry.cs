using System;
using xEngine.Framework;

namespace xEmr
{
    /// <summary>
    /// Queue entry that holds one wire message while the link is down. Its byte layout must match
    /// xwmHoldingQue exactly, because both write and read the same fields in the same order.
    /// </summary>
    public class ResultsQueEntry : IDiskQueueEntry
    {
        #region Properties

        //
        // Implmementing IDiskQueueEntry
        // use these properties rather that IDiskQueueEntry.DQE_EntryUid
        //
        /// <summary>
        /// A primary key within the datatbase to add a 
        /// little bit o' CYA
        /// </summary>
        public Guid MessageUid
        {
            // Wraps the explicit interface member, so the queue and this code share one value.
            get { return ((IDiskQueueEntry)this).DQE_EntryUid; }
            set { ((IDiskQueueEntry)this).DQE_EntryUid = value; }
        }

        /// <summary>
        /// The guid of xEngine that sent the message
        /// </summary>
        public Guid xEngineUid { get; set; }

        /// <summary>
        /// Timestamp of when the que entry was added to the queue if it was
        /// queued.
        /// </summary>
        public DateTime Timestamp
        {
            get { return ((IDiskQueueEntry)this).DQE_Timestamp; }
            set { ((IDiskQueueEntry)this).DQE_Timestamp = value; }
        }

        /// <summary>
        /// The type of message being stored in the queue, is it
        /// being queued because the connected was closed and items
        /// needed to be queued.
        /// NEW_ORDER_CONTAINER_XWM type name
        /// UPDATE_ORDER_CONTAINER_XWM type name
        /// NEW_RESULT_CONTAINER_XWM type name
        /// UPDATE_RESULT_CONTAINER_XWM type name
        /// </summary>
        public String ContainerXwmType { get; set; }

        /// <summary>
        /// hold a single xwm that is being saved in the queue
        /// </summary>
        public xWireMessageBase xwm { get; set; }

        #region IDiskQueueEntry Implementation

        /// <summary>
        /// Queuing a single xwm means the connection to the firm was down
        /// and we need to save that xwm in a queue so when the connection
        /// with the firm is re-established we can send these *one* at a time
        /// </summary>
        Guid IDiskQueueEntry.DQE_EntryUid { get; set; }

        /// <summary>
        /// when the messages where queued
        /// </summary>
        DateTime IDiskQueueEntry.DQE_Timestamp { get; set; }

        /// <summary>
        /// Status is set as this message gets disapatching and processed
        /// </summary>
        kvStatusCode IDiskQueueEntry.DQE_Status { get; set; }

        /// <summary>
        /// Write order is entry id, engine id, type string, then the message. DQE_Deserialize must
        /// read back in this same order.
        /// </summary>
        void IDiskQueueEntry.DQE_Serialize(PacketBuffer pb_)
        {
            pb_.Write(MessageUid);  // Primary key for database
            pb_.Write(xEngineUid);  // Guid of this xEngine instance
            pb_.WriteStringWithLen(ContainerXwmType);  // The type of xwm type being queued
            // The serializer output is expected to start with a type byte and an Int32 length.
            // DQE_Deserialize relies on that prefix.
            pb_.Write(xwm.Serialize()); // Serialize the xwm we are queuing
        }

        void IDiskQueueEntry.DQE_Deserialize(PacketBuffer pb_)
        {
            MessageUid = pb_.ReadGuid(); // Guid that identifies this entry within the database
            xEngineUid = pb_.ReadGuid(); // The Guid of the xEngine instance that added this container
            ContainerXwmType = pb_.ReadStringWithLen(); // The type of container being queued
            //
            // Read the next xwm from the pb_ buffer and de-serialize it
            //
            kvMessageType typeofxwm = (kvMessageType)pb_.ReadByte();    // The type of xwm we are queued
            int xwmlen = pb_.ReadInt32();                               // length of the serialized xwm
            PacketBuffer buff = new PacketBuffer();                         // PacketBuffer to hold serialized xwm to pas to the 
            // Copies exactly xwmlen bytes, so bytes after this message in pb_ are not passed to
            // the message deserializer.
            buff.Write(pb_.ReadBytes(xwmlen));                          // De-serialzer must be sent a buffer containing *only* the serialized xwm
            xwm = xWireMessageBase.Deserialize(typeofxwm, buff);        // Get the xwm from it's serialized header
        }

        #endregion

        #endregion
    }
}

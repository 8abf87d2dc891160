using System;
using xEngine.Framework;

namespace xEmr
{
    /// <summary>
    /// hold a single xwm for the Data Forwader to put into the
    /// active xengine queues once we have a connection
    /// </summary>
    public class xwmHoldingQue : IDiskQueueEntry
    {
        /// <summary>
        /// A primary key within the datatbase to add a 
        /// little bit o' CYA
        /// </summary>
        public Guid MessageUid
        {
            get { return ((IDiskQueueEntry)this).DQE_EntryUid; }
            set { ((IDiskQueueEntry)this).DQE_EntryUid = value; }
        }

        /// <summary>
        /// The guid of xEngine that sent the message
        /// </summary>
        public Guid xEngineUID { get; set; }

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
        /// read back in this same order, and it matches ResultsQueEntry byte for byte.
        /// </summary>
        void IDiskQueueEntry.DQE_Serialize(PacketBuffer pb_)
        {
            pb_.Write(MessageUid);  // Primary key for database
            pb_.Write(xEngineUID);  // Guid of this xEngine instance
            pb_.WriteStringWithLen(ContainerXwmType);  // The type of xwm type being queued
            // The serialized message is expected to start with a type byte and an Int32 length,
            // which DQE_Deserialize reads before the body.
            pb_.Write(xwm.Serialize()); // Serialize the xwm we are queuing
        }

        void IDiskQueueEntry.DQE_Deserialize(PacketBuffer pb_)
        {
            MessageUid = pb_.ReadGuid(); // Guid that identifies this entry within the database
            xEngineUID = pb_.ReadGuid(); // The Guid of the xEngine instance that added this container
            ContainerXwmType = pb_.ReadStringWithLen(); // The type of container being queued
            //
            // Read the next xwm from the pb_ buffer and de-serialize it
            //
            kvMessageType typeofxwm = (kvMessageType)pb_.ReadByte();    // The type of xwm we are queued
            // The length bounds the read, so only this message's bytes go to the deserializer and
            // pb_ is left at the next entry.
            int xwmlen = pb_.ReadInt32();                               // length of the serialized xwm
            PacketBuffer buff = new PacketBuffer();                         // PacketBuffer to hold serialized xwm to pas to the 
            buff.Write(pb_.ReadBytes(xwmlen));                          // De-serialzer must be sent a buffer containing *only* the serialized xwm
            xwm = xWireMessageBase.Deserialize(typeofxwm, buff);        // Get the xwm from it's serialized header
        }

        #endregion
    }
}

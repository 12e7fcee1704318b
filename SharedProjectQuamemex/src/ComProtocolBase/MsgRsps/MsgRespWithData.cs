/*
 * Base for one request/reply exchange. A subclass supplies the request bytes through GetDataFunc,
 * plus the reply length and accepted starts that decide whether a reply is correct. The sending
 * code fills IsMsgOk, Response and FrameIndex through their internal setters. Equality by type and
 * Param lets collections treat repeated messages as one.
 */
using System;
using System.Collections.Generic;
using SharedProjectQuamemex.ComProtocolBase.Crc;
using SharedProjectQuamemex.Pages;

namespace SharedProjectQuamemex.ComProtocolBase.MsgRsps
{
    public abstract class MsgRespWithData
    {
        public Action<MsgRespWithData> ActionWhenDone { get; set; }

        /// <summary>
        /// Selects the constant character, zone or similar target, and is sent in the frame and
        /// used in equality.
        /// </summary>
        public int Param { get; set; }

        public bool IsMsgOk { get; internal set; }

        public byte[] Response { get; internal set; }

        public virtual bool ShouldSendTheData => true;

        /// <summary>
        /// When true, a failed exchange is meant to stop the run; subclasses override it for
        /// failures that may be tolerated.
        /// </summary>
        public virtual bool ShouldEndIfError => true;

        public abstract ProtocolType ProtocolType { get; }

        public abstract List<byte[]> PossibleCorrectResponsesStarts { get; }

        public abstract int CorrectResponseLength { get; }

        public abstract Func<byte[]> GetDataFunc { get; }

        /// <summary>
        /// Milliseconds to wait for a reply before the request is sent again.
        /// </summary>
        public virtual int MaxTimeToReceiveMsg => 2000;

        // A message may need several request frames (e.g. one per day); FrameIndex is the one being sent.
        public virtual int FramesCount => 1;

        public int FrameIndex { get; internal set; }

        protected byte[] GetMessageWithFooter(byte[] payload)
        {
            return CrcFooter.AddFooter(payload);
        }

        protected bool GetShouldSendMsgBaseOnFirmwareVersion(int major, int minor)
        {
            var device = (Xamarin.Forms.Application.Current as AppBase)?.AppWidthDataBaseNotGeneric?.SelectedDevice;
            // With no running AppBase or no selected device the message is not sent. Version 18.3
            // compares as 4611.
            return device != null && device.FirmwareVersion >= (uint)(major * 256 + minor);
        }

        // Equal = same concrete type and same Param, so a newer queued task replaces an equal one (App.AddTaskToBeDone).
        public override bool Equals(object obj)
        {
            return obj != null && obj.GetType() == GetType() && ((MsgRespWithData)obj).Param == Param;
        }

        /// <summary>
        /// Combines the same two values Equals compares, so equal messages hash alike in a HashSet.
        /// </summary>
        public override int GetHashCode()
        {
            return HashCode.Combine(GetType(), Param);
        }
    }
}

/*
 * Keeps one shared processor that loads inbound message responses from the message-handling web
 * service and then changes their reply types, read state, bodies and existence.
 * GetResponsesFromDatabase fills Responses first, and the toggle, delete and read methods then act
 * on Responses or its SelectedResponses. Those methods call the service for each item before
 * updating or removing the local copy. In demo mode each of these other methods returns before any
 * service call. SOAP and other exceptions go to the ErrorHandling object with false and are not
 * rethrown, so callers get no exception from these methods.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Talvenia.Entities;
using System.Web.Services.Protocols;
using Talvenia.General;

namespace LorleNo
{
    public partial class InboundMessageProcessor
    {
        /// <summary>
        /// Static and set only by the constructor, which GetInstance runs once, so the uvInfo
        /// passed on later GetInstance calls is ignored.
        /// </summary>
        private static UserVariables mUV;
        private ErrorHandling ehObject;
        private frmInboundMessages.InboundMessagesScreenType screenType;

        private static InboundMessageProcessor theProcessor;

        public bool MultipleSelection
        {
            get
            {
                // True only when two or more responses are selected; one or none gives false.
                return (Responses.SelectedResponses.Count > 1);
            }
            
        }
        //Singleton pattern
        public static InboundMessageProcessor GetInstance(UserVariables uvInfo)
        {
            // The first call builds the instance with its uvInfo; every later call returns that
            // same object.
            if (theProcessor == null)
            {
                theProcessor = new InboundMessageProcessor(uvInfo);
            }
            return theProcessor;
        }

        private InboundMessageProcessor(UserVariables uvInfo)
        {
            Responses = new ResponseCollection();
            mUV = uvInfo;
            ehObject = new ErrorHandling("InboundMessageProcessor", mUV);
        }

        public void ToggleAttendanceNotAttendance(frmInboundMessages.InboundMessagesScreenType screenType)
        {
            try
            {
                if (mUV.bDemoMode) return;
                ResponseCollection rc = Responses.SelectedResponses;

                // The first selected item decides the target for the whole selection: if its
                // ReplyTypeID is 1 or 4, all eligible items become 2, otherwise all become 1. For
                // example, a first item at 2 sends every eligible item to 1, even items already at
                // 1.
                int nNewReplyTypeID = ((rc[0].ReplyTypeID == 1) || (rc[0].ReplyTypeID == 4)) ? 2 : 1;
                bool bWarn = false;

                foreach (Response r in rc)
                {
                    // Items with MessageTypeID 3 are skipped and only trigger the alert below.
                    if (r.MessageTypeID != 3)
                    {
                        // The service call comes before the local update, so if it throws, this
                        // item keeps its old ReplyTypeID. Items handled before it in the loop stay
                        // changed.
                        mUV.wsMessageHandling.SetReplyType(mUV.Credential.ToObjectArray(), r.InboundMessageID, nNewReplyTypeID);
                        r.ReplyTypeID = nNewReplyTypeID;
                        // Uses the screenType parameter, not the field of the same name set by
                        // GetResponsesFromDatabase. Changed items leave the list only on the
                        // ProcessResponses screen.
                        if (screenType == frmInboundMessages.InboundMessagesScreenType.ProcessResponses)
                        {
                            Responses.Remove(r);
                        }
                    }
                    else
                    {
                        // bWarn makes the alert appear at most once per call, and the selection
                        // size picks the singular or plural wording.
                        if (!bWarn && rc.Count == 1)
                        {
                            Talvenia.General.MessageBox.ShowSimpleAlertBox(mUV.Dashboard, "The message selected cannot be marked as 'Not Attendance' because it is not an email or a text message.");
                        }
                        else if (!bWarn && rc.Count > 1)
                        {
                            Talvenia.General.MessageBox.ShowSimpleAlertBox(mUV.Dashboard, "Some of the messages selected will not be marked as 'Not Attendance' because they are not emails or a text messages.");
                        }
                        bWarn = true;
                    }
                }
                
            }
            catch (SoapException Soapex)
            {
                ehObject.fHandleSoapException(Soapex, "ToggleAttendanceNotAttendance", false);
            }
            catch (Exception Ex)
            {
                ehObject.fHandleOtherException(Ex, "ToggleAttendanceNotAttendance", false);
            }
        }

        public void ToggleAttendanceProcessedNotProcessed()
        {
            try
            {
                if (mUV.bDemoMode) return;
                ResponseCollection rc = Responses.SelectedResponses;

                // The first item decides the target: 2 becomes 3, anything else becomes 2.
                int nNewReplyTypeID = (rc[0].ReplyTypeID == 2) ? 3 : 2;
                
                foreach (Response r in rc)
                {
                    mUV.wsMessageHandling.SetReplyType(mUV.Credential.ToObjectArray(), r.InboundMessageID, nNewReplyTypeID);
                    r.ReplyTypeID = nNewReplyTypeID;
                    // Every selected item is removed from Responses once its type changes,
                    // whatever the screen.
                    Responses.Remove(r);
                }

            }
            catch (SoapException Soapex)
            {
                ehObject.fHandleSoapException(Soapex, "ToggleProcessedNotProcessed", false);
            }
            catch (Exception Ex)
            {
                ehObject.fHandleOtherException(Ex, "ToggleProcessedNotProcessed", false);
            }
        }

        public void MarkMessageAsAttendanceProcessed(long InboundMessageID)
        {
            try
            {
                if (mUV.bDemoMode) return;


                // Sets reply type 3 on the service by id alone; no local Response is looked up or
                // updated.
                mUV.wsMessageHandling.SetReplyType(mUV.Credential.ToObjectArray(), InboundMessageID, 3);

            }
            catch (SoapException Soapex)
            {
                ehObject.fHandleSoapException(Soapex, "MarkMessageAsProcessed", false);
            }
            catch (Exception Ex)
            {
                ehObject.fHandleOtherException(Ex, "MarkMessageAsProcessed", false);
            }
        }

        public void ToggleProcessedNotProcessedForNonAttendanceMessages()
        {
            try
            {
                if (mUV.bDemoMode) return;
                ResponseCollection rc = Responses.SelectedResponses;

                // The first item decides the target: 1 becomes 4, anything else becomes 1. Unlike
                // the other toggles, items stay in Responses.
                int nNewReplyTypeID = (rc[0].ReplyTypeID == 1) ? 4 : 1;

                foreach (Response r in rc)
                {
                    mUV.wsMessageHandling.SetReplyType(mUV.Credential.ToObjectArray(), r.InboundMessageID, nNewReplyTypeID);
                    r.ReplyTypeID = nNewReplyTypeID;
                }
            }
            catch (SoapException Soapex)
            {
                ehObject.fHandleSoapException(Soapex, "ToggleNotAttendanceProcessedNotProcessed", false);
            }
            catch (Exception Ex)
            {
                ehObject.fHandleOtherException(Ex, "ToggleNotAttendanceProcessedNotProcessed", false);
            }
        }

        public void GetBody(ref Response selectedResponse)
        {
            try
            {
                if (mUV.bDemoMode) return;

                // "NOTLOADED" marks a body not yet fetched. Message types 2 and 5 are never
                // fetched here and keep that value.
                if (selectedResponse.MessageBody == "NOTLOADED" && selectedResponse.MessageTypeID != 2
                    && selectedResponse.MessageTypeID != 5)
                {
                    //Get it from the central store
                    selectedResponse.MessageBody = mUV.wsMessageHandling.GetInboundMessageBody(mUV.Credential.ToObjectArray(), selectedResponse.InboundMessageID);
                }
            }
            catch (SoapException Soapex)
            {
                ehObject.fHandleSoapException(Soapex, "GetBody", false);
            }
            catch (Exception Ex)
            {
                ehObject.fHandleOtherException(Ex, "GetBody", false);
            }
        }

        public void MarkAsRead(long InboundMessageID)
        {
            try
            {
                if (mUV.bDemoMode) return;
                Response r = Responses.Get(InboundMessageID);
                // EverLoaded limits the service's read mark to the first time a message is marked,
                // and later calls for the same message do nothing.
                if (r.EverLoaded == false)
                {
                    mUV.wsMessageHandling.SetMessageAsRead(mUV.Credential.ToObjectArray(), r.InboundMessageID);
                    r.EverLoaded = true;
                }
            }
            catch (SoapException Soapex)
            {
                ehObject.fHandleSoapException(Soapex, "MarkAsRead", false);
            }
            catch (Exception Ex)
            {
                ehObject.fHandleOtherException(Ex, "MarkAsRead", false);
            }
        }

        public void DeleteSelectedMessages()
        {
            try
            {
                if (mUV.bDemoMode) return;
                // Each message is deleted on the service before its local removal, so a failing
                // call leaves that message, and any after it, in place.
                foreach (Response r in Responses.SelectedResponses)
                {
                    mUV.wsMessageHandling.DeleteMessage(mUV.Credential.ToObjectArray(), r.InboundMessageID);
                    Responses.Remove(r);
                }
            }
            catch (SoapException Soapex)
            {
                ehObject.fHandleSoapException(Soapex, "DeleteSelectedMessage", false);
            }
            catch (Exception Ex)
            {
                ehObject.fHandleOtherException(Ex, "DeleteSelectedMessage", false);
            }
        }

        public ResponseCollection GetResponsesFromDatabase(System.DateTime dtStart,
                System.DateTime dtEnd, frmInboundMessages.InboundMessagesScreenType type, string regOrYearFilter)
        {
            try
            {
                // Kept so the screen type chosen for this load is also sent to the service as an
                // int.
                screenType = type;
                // The end bound sent is the day after dtEnd, so loading from the 1st to the 10th
                // sends the 1st and the 11th. If the call or deserialization throws, Responses
                // keeps its previous value.
                Responses = (ResponseCollection)mUV.SCSerialization.Deserialize(mUV.wsMessageHandling.GetInboundMessages(mUV.Credential.ToObjectArray(), DateHandling.ConvertDateTimeToISO(dtStart),
                    DateHandling.ConvertDateTimeToISO(dtEnd.AddDays(1)), (int)screenType, regOrYearFilter));
            }
            catch (SoapException Soapex)
            {
                ehObject.fHandleSoapException(Soapex, "GetResponsesFromDatabase", false);
            }
            catch (Exception Ex)
            {
                ehObject.fHandleOtherException(Ex, "GetResponsesFromDatabase", false);
            }
            // Guarantees a non-null collection is returned and kept, even when nothing has loaded
            // before.
            if (Responses == null)
            {
                Responses = new ResponseCollection();
            }

            return Responses;
        }
    }
}

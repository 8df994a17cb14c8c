/*
 * Connects a CoreScanner-driven barcode scanner to the local-reader interface and turns each scan
 * into a card number. Open runs four driver steps in a fixed order: start the driver, read the
 * scanner list and keep the first ID, claim that scanner, and subscribe to its events. It then
 * hooks OnBarcodeEvent, and Close undoes these steps in reverse. Every step stores its result in
 * the shared _status field and appends a line to Report; on a nonzero status it fills the one
 * shared BarCodeReaderException through SetErrorMessage and raises BarCodeError and OnMessage, but
 * the sequence continues. A scan flows from OnBarcodeEvent, which decodes the hex byte list in the
 * scan XML into text, to OnBarCodeReaded, which raises BarCodeReaded and then, based on the text's
 * length, parses it into a number for OnCard.
 */
using System;
using CoreScanner;
using System.Xml;
using System.Windows.Forms;
using RALLARIO.LocalReader.Base;
using System.Collections.Generic;

namespace RALLARIO.BarcodeReaderConnector
{
    /// <summary>
    /// Holds a driver status as a number, a code name and a text. It is a plain data object, not a
    /// System.Exception, so it is handed to event handlers rather than thrown.
    /// </summary>
    public class BarCodeReaderException
    {
        /// <summary>
        /// The "NOT SET" and -1 defaults last only until SetErrorMessage first fills the object;
        /// that method also stores -1 here for any status it has no case for.
        /// </summary>
        public int StatusValue = -1;
        public string StatusCode = "NOT SET";
        public string Description = "NOT SET";

        public BarCodeReaderException()
        {}
    }

    /// <summary>
    /// Implements ILocalReader so the scanner can be listed and used like the other card readers;
    /// card numbers reach the rest of the program only through OnCard.
    /// </summary>
    public class TFBarcodeScanner : XmlLoadSave.XmlLoadSave, ILocalReader
    {
		/// <summary>
		/// Only stored and returned by RestartRequested; nothing else in this class reads or sets
		/// it.
		/// </summary>
		private bool _restartRequested = false;
		/// <summary>
		/// Created on the first read of SettingControl and reused afterwards.
		/// </summary>
		private TFBarCodeScannerSettingControl _settingControl = null;

		#region ILocalReader implementations

		/// <summary>
		/// Event happens when a card is identified that cannot be found at the pre-configured
		/// hardware. This should be propagated "upwards" in the class stack towards the classes
		/// that perform processing on the cards.
		/// </summary>
		public event CardReadEventHandler OnCard;

		/// <summary>
		/// Restart the detection cycle is a card read exception occured. This is an event
		/// because the reader class does not know about the existance of the worker class
		/// therefore this event is raised and the worker class is hooked onto this event.
		/// </summary>
		public event EventHandler DoLineRestart;

		/// <summary>
		/// Event to send messages to the logging system. The logging system is not a child of the
		/// RFID reader class therefore an event must be communicated to the classes above the
		/// reader in the stack.
		/// </summary>
		public event MessageEventHandler OnMessage;

		/// <summary>
		/// Property to set and get the filter that must be applied by the proximity reader.
		/// It does nothing, please do not use it but should not be removed, as it makes problems in the programm ... 
		/// </summary>
		public ProxFilter Filter
		{
			// Reading always gives null, and the setter always throws, so callers must check
			// ProxFilterAllowed, which is false, before assigning a filter.
			get { return null;}
			set { throw new Exception("Proxy Filter is not meaningful for LS2208 readers."); }
		}

		/// <summary>
		/// Gets the text for showing in the list of available readers installed at the PC.
		/// </summary>
		public string Text
		{
			get
			{
				// A fixed name shown in the reader list; it does not depend on which scanner
				// GetScanners found.
				return "LS2208";
			}
		}


		/// <summary>
		/// Log of each driver step with its raw status, and of each decoded barcode; entries are
		/// only ever appended in this class.
		/// </summary>
		public List<string> Report = new List<string>();
		/// <summary>
		/// The single driver object used for every call; its BarcodeEvent is what Open hooks and
		/// Close unhooks.
		/// </summary>
		public CoreScanner.CCoreScannerClass cCoreScannerClass = new CoreScanner.CCoreScannerClass();

        /// <summary>
        /// One instance shared by all errors. SetErrorMessage overwrites its fields each time, so a
        /// handler that keeps the reference sees the values of the latest error, not the one it was
        /// raised for.
        /// </summary>
        BarCodeReaderException barCodeReaderException = new BarCodeReaderException();

		#endregion


        public TFBarcodeScanner()
        {
        }

		public bool RestartRequested
		{
			get { return _restartRequested; }

			set { _restartRequested = value; }
		}

		/// <summary>
		/// Returns the same fixed text whatever state the scanner is in.
		/// </summary>
		public string ConfigurationInfo
		{
			get { return string.Format("Initial configuration"); }
		}



		/// <summary>
		/// Small icon from the project resources, shown beside the reader name.
		/// </summary>
		public System.Drawing.Bitmap Miniature => Properties.Resources.ls2208_16x16;

		/// <summary>
		/// Always false, which tells callers that Filter cannot be set.
		/// </summary>
		public bool ProxFilterAllowed
		{
			get { return false; }
		}

		public System.Windows.Forms.Control SettingControl
		{
			get
			{
				// Built lazily with a reference back to this reader so the control works on the
				// same scanner; later reads return the same instance.
				if (_settingControl == null)
				{
					_settingControl = new TFBarCodeScannerSettingControl(this);
				}

				return _settingControl;
			}
		}

        /// <summary>
        /// Raised for every scan with empty arguments; handlers read the text from Barcode on the
        /// sender.
        /// </summary>
        public event BarCodeEventHandler BarCodeReaded;
        /// <summary>
        /// Raised for each failed driver step and for each scanned byte that cannot be decoded,
        /// always with the shared status object.
        /// </summary>
        public event BarCodeErrorHandler BarCodeError;

        /// <summary>
        /// Decoded text of the latest scan, rebuilt by OnBarcodeEvent; it is null until a scan with
        /// a data label arrives.
        /// </summary>
        private string _barcode;
        /// <summary>
        /// Result of the latest driver call, where 0 means success. Every step overwrites it, and
        /// OnBarcodeEvent sets it to 1001 when a byte cannot be decoded.
        /// </summary>
        private int _status;

        public string Barcode
        {
            get {
                return _barcode;
            }
        }

        public int Status
        {
            get {
                return _status;
            }
        }

        /// <summary>
        /// Opens the driver, finds and claims the scanner and registers for its events, so that
        /// each scan reaches OnBarcodeEvent. A failing step raises the error event and the next
        /// steps still run.
        /// </summary>
        public void Open()
        {
            OpenScanner();
            // Order matters here: GetScanners sets scannerID, which ClaimDevice sends, so swapping
            // these two calls would claim without an ID.
            GetScanners();
            ClaimDevice();
            RegisterForEvents();
            // Hooked last, after the event registration, so scans are handled only once the
            // scanner has been set up.
            cCoreScannerClass.BarcodeEvent += OnBarcodeEvent;
        }

        /// <summary>
        /// Undoes Open in reverse order, so a later Open starts afresh.
        /// </summary>
        public void Close()
        {
            // Unhooked first so that no scan is handled while the scanner is being released and
            // closed.
            cCoreScannerClass.BarcodeEvent -= OnBarcodeEvent;
            UnregisterEvents();
            ReleaseDevice();
            CloseDevice();
        }

        private void OpenScanner()
        {
            // One-element list of scanner types passed to the driver; numberOfScannerTypes must
            // match its length.
            short[] scannertype = new short[1];
            scannertype[0] = 1;

            //	Call Start API
            short numberOfScannerTypes = 1;
            // The first argument is the reserved application handle, passed as 0; status 100 in
            // SetErrorMessage reports an invalid handle.
            cCoreScannerClass.Open(0, scannertype, numberOfScannerTypes, out _status);
            // Each step logs its raw status before reporting an error, so Report keeps the number
            // even when SetErrorMessage has no case for it.
            Report.Add($"OpenScaner(), Status={_status}");

            // A failure is reported but does not stop Open; the remaining steps still run and may
            // report errors of their own.
            if (_status != 0)
                OnBarcodeErrorEvent();
        }

        /// <summary>
        /// Output buffer reused by every driver command; it holds only the reply to the latest
        /// call.
        /// </summary>
        private string outXML;
        /// <summary>
        /// ID of the first scanner found by GetScanners, sent with the claim, release, beep and
        /// host-mode commands.
        /// </summary>
        private string scannerID;
        /// <summary>
        /// Count reported by the driver; only the first ID in the XML is used.
        /// </summary>
        private short numberOfScanners;

        private void CloseDevice()
        {
            // Ends the driver session started by OpenScanner, passing the same reserved 0 handle.
            cCoreScannerClass.Close(0, out _status);
            Report.Add($"CloseDevice(), Status={_status}");

            if (_status != 0)
                OnBarcodeErrorEvent();
        }

        private void GetScanners()
        {
            // Buffer the driver may fill with up to 255 IDs; the code takes the ID from the XML
            // instead.
            int[] scannerIDList = new int[255];
            cCoreScannerClass.GetScanners(out numberOfScanners, scannerIDList, out outXML, out _status);
            XmlDocument scannersXml = new XmlDocument();
            // The XML is read only after a successful call: a failed one may leave it empty, and
            // the status check below reports the failure.
            if (_status == 0)
                scannersXml.LoadXml(outXML);
            // After a failed call the document is empty, so no nodes are found and scannerID keeps
            // its previous value.
            XmlNodeList scannerIDNodes = scannersXml.GetElementsByTagName("scannerID");
            Report.Add($"scannerIDList.Count={scannerIDNodes.Count}");
            // Only the first scanner is used: XML listing IDs 1 and 2 leaves scannerID as "1".
            if (scannerIDNodes.Count > 0)
            {
                scannerID = scannerIDNodes[0].InnerText;
            }
            Report.Add($"GetScanner(), Status={_status}, ScannerID={scannerID}");
            if (_status != 0)
                OnBarcodeErrorEvent();
        }

        private void RegisterForEvents()
        {
            // Register for scanner events
            int opcode = 1001;
            // Subscribes to the six listed event IDs; the first arg-int is their count and must
            // match the list, which is why it is 6.
            string inXml =
                "<inArgs>"
                + "<cmdArgs>"
                + "<arg-int>6</arg-int>" // Length
                + "<arg-int>1,2,4,8,16,32</arg-int>"
                + "</cmdArgs>"
                + "</inArgs>";

            // The reply XML lands in outXML and is not read; only the status is checked.
            cCoreScannerClass.ExecCommand(opcode, ref inXml, out outXML, out _status);
            Report.Add($"RegisterForEvents(), Status={_status}");
            if (_status != 0)
                OnBarcodeErrorEvent();
        }

        private void UnregisterEvents()
        {
            // Unregister scanner events
            int opcode = 1002;
            // Uses the same six IDs as RegisterForEvents so that the unsubscription mirrors the
            // subscription; changing one list means changing both.
            string inXml =
                "<inArgs>"
                + "<cmdArgs>"
                + "<arg-int>6</arg-int>" // Length
                + "<arg-int>1,2,4,8,16,32</arg-int>"
                + "</cmdArgs>"
                + "</inArgs>";

            cCoreScannerClass.ExecCommand(opcode, ref inXml, out outXML, out _status);
            Report.Add($"UnregisterEvents(), Status={_status}");
            if (_status != 0)
                OnBarcodeErrorEvent();
        }

        private void ClaimDevice()
        {
            int opcode = 1500;
            // Escape turns characters such as < and & into entities, so the ID cannot break the
            // XML sent to the driver.
            string inXml =
                "<inArgs>"
                + "<scannerID>" + System.Security.SecurityElement.Escape(scannerID) + "</scannerID>"
                + "</inArgs>";

            cCoreScannerClass.ExecCommand(opcode, ref inXml, out outXML, out _status);
            Report.Add($"ClaimDevice(), Status={_status}, ScannerID={scannerID}");
            if (_status != 0)
                OnBarcodeErrorEvent();
        }

        private void ReleaseDevice()
        {
            // Releases the scanner claimed in ClaimDevice, using the same ID.
            int opcode = 1501;
            string inXml =
                "<inArgs>"
                + "<scannerID>" + System.Security.SecurityElement.Escape(scannerID) + "</scannerID>"
                + "</inArgs>";

            cCoreScannerClass.ExecCommand(opcode, ref inXml, out outXML, out _status);
            Report.Add($"ReleaseDevice(), Status={_status}, ScannerID={scannerID}");
            if (_status != 0)
                OnBarcodeErrorEvent();
        }

        /// <summary>
        /// Needs Open to have run first so that scannerID is set; a failure is reported through the
        /// error events like any other step.
        /// </summary>
        public void Beep()
        {
            int opcode = 6000;
            string inXml =
                "<inArgs>"
                + "<scannerID>" + System.Security.SecurityElement.Escape(scannerID) + "</scannerID>"
                + "<cmdArgs>"
                + "<arg-int>1</arg-int>"
                + "</cmdArgs>"
                + "</inArgs>";

            cCoreScannerClass.ExecCommand(opcode, ref inXml, out outXML, out _status);
            Report.Add($"Beep(), Status={_status}");
            if (_status != 0)
                OnBarcodeErrorEvent();
        }

        private void DeviceSwitchHostMode()
        {
            // Sends opcode 6200 to the claimed scanner with one string and two false flags, then
            // logs and checks the status like the other steps.
            int opcode = 6200;
            string inXml =
                "<inArgs>"
                + "<scannerID>" + System.Security.SecurityElement.Escape(scannerID) + "</scannerID>"
                + "<cmdArgs>"
                + "<arg-string>XUA-45001-1</arg-string>"
                + "<arg-bool>FALSE</arg-bool>"
                + "<arg-bool>FALSE</arg-bool>"
                + "</cmdArgs>"
                + "</inArgs>";

            cCoreScannerClass.ExecCommand(opcode, ref inXml, out outXML, out _status);
            Report.Add($"DEVICE_SWITCH_HOST_MODE(), Status={_status}");
            if (_status != 0)
                OnBarcodeErrorEvent();
        }

        /// <summary>
        /// Fires event BarCodeReaded when internal thread reads barcode
        /// </summary>
        /// <param name="e">Not used yet</param>
        protected virtual void OnBarCodeReaded(EventArgs e)
        {
            // Raised before OnCard, so BarCodeReaded handlers run first and see the same Barcode
            // value.
            if (BarCodeReaded != null)
                BarCodeReaded(this, e);

            if (OnCard != null) {
                // The length of the text selects both the card type and the number base.
                string barcode = Barcode;
                // Eight characters are read as hex even if they are all digits: "12345678" becomes
                // 0x12345678 = 305419896, and "1A2B3C4D" becomes 439041101.
                if (barcode.Length == 8)
                {
                    try
                    {
                        // Non-hex text throws here; the empty catch drops the scan without raising
                        // OnCard or an error.
                        UInt64 card = UInt64.Parse(barcode, System.Globalization.NumberStyles.HexNumber);
                        OnCard(this, new CardEventArgs(CardTypes.MagStripe32bit, card));
                    }
                    catch
                    {
                    }
                }
                else if (barcode.Length == 12)
                {
                    // Twelve hex digits give at most 48 bits, so the value always fits in UInt64;
                    // "FFFFFFFFFFFF" gives 281474976710655.
                    try
                    {
                        UInt64 card = UInt64.Parse(barcode, System.Globalization.NumberStyles.HexNumber);
                        OnCard(this, new CardEventArgs(CardTypes.MagStripe48bit, card));
                    }
                    catch
                    {
                    }
                }
                else
                {
                     try
                    {
                        // Every other length is read as decimal, so "123456" gives 123456. Text
                        // such as "12AB", an empty string, or a value above UInt64.MaxValue throws
                        // and is dropped silently.
                        UInt64 card = UInt64.Parse(barcode); 
                        OnCard(this, new CardEventArgs(CardTypes.OmnikeyBarcode, card));
                    }
                    catch
                    {
                    }
                }
            }


        }

        /// <summary>
        /// Driver callback for each scan. The scan XML carries the label as space-separated hex
        /// bytes, each with a two-character prefix, for example "0x34 0x41".
        /// </summary>
        private void OnBarcodeEvent(short eventType, ref string pscanData)
        {
            XmlDocument scanDataXml = new XmlDocument();
            // Malformed XML throws here and is not caught in this method.
            scanDataXml.LoadXml(pscanData);
            XmlNodeList dataLabelNodes = scanDataXml.GetElementsByTagName("datalabel");
            // Without a datalabel element, _barcode keeps the previous scan's text and is still
            // reported as read below.
            if (dataLabelNodes.Count > 0)
            {
                _barcode = dataLabelNodes[0].InnerText;
                string[] hexBarcode = _barcode.Split(' ');
                // Cleared before rebuilding so that text from the previous scan does not mix with
                // the new one.
                _barcode = "";
                foreach (var byteHex in hexBarcode)
                {
                    try
                    {
                        // Drops the two-character prefix and parses the rest as hex. "0x34" gives
                        // 52, the character '4', so "0x34 0x41" yields "4A"; tokens of two
                        // characters or fewer throw and go to the catch.
                        char c = Convert.ToChar(int.Parse(byteHex.Substring(2), System.Globalization.NumberStyles.AllowHexSpecifier));
                        _barcode += c.ToString();
                    }
                    catch
                    {
                        // A bad token sets status 1001, which SetErrorMessage maps to a decode
                        // failure. That token is skipped, and the remaining bytes are still
                        // decoded.
                        _status = 1001;
                        OnBarcodeErrorEvent();
                    }
                }
            }
            Report.Add($"OnBarcodeEvent(), Barcode={_barcode}");
            // Runs even after decode errors, so listeners get the partial text built from the good
            // bytes.
            OnBarCodeReaded(EventArgs.Empty);
        }
        /// <summary>
        /// Fires event BarCodeError when an error with barcode readr occoures
        /// </summary>
        /// <param name="e">Not used yet</param>
        protected virtual void OnBarCodeError(BarCodeReaderException e)
        {
            // BarCodeError handlers receive the shared object, whose fields SetErrorMessage has
            // just filled.
            if (BarCodeError != null)
                BarCodeError(this, e);

            // Also forwards the error as one line, for example "112 - ERROR_DEVICE_UNAVAILABLE -
            // Required device is unavailable".
            if (OnMessage != null)
                OnMessage(this, $"{barCodeReaderException.StatusValue} - {barCodeReaderException.StatusCode} - {barCodeReaderException.Description}");
        }

        /// <summary>
        /// Common error path for all steps: it maps the current _status, logs, then raises the
        /// events, so _status must be set before this is called.
        /// </summary>
        private void OnBarcodeErrorEvent()
        {
            SetErrorMessage(_status);
            Report.Add($"OnBarcodeErrorEvent()");
            OnBarCodeError(barCodeReaderException);
		}

        /// <summary>
        /// Fills the shared status object from a code. StatusValue is set first and keeps the code
        /// in every branch except the default one.
        /// </summary>
        private void SetErrorMessage(int status)
        {
            barCodeReaderException.StatusValue = status;

            switch (status)
            {
                //	These are STATUS CODES as defined in CoreScanner API Specification (Section 2.6) except ERROR_LOCKED as explained below
                case 0:
                    barCodeReaderException.StatusCode = "SUCCESS";
                    barCodeReaderException.Description = "Generic success";
                    break;
                case 10:
                    // this error code was changed in CoreScanner v2.0.2.31 (LIB5348&5350) to STATUS_SUCCESS
                    // and event data contain information that device was locked by another application.
                    barCodeReaderException.StatusCode = "LOCKED";
                    barCodeReaderException.Description = "Device is locked by another application";
                    break;

                case 100:
                    barCodeReaderException.StatusCode = "ERROR_INVALID_APPHANDLE";
                    barCodeReaderException.Description = "Invalid application handle. Reserved parameter. Value is zero.";
                    break;
                case 101:
                    barCodeReaderException.StatusCode = "ERROR_COMMLIB_UNAVAILABLE";
                    barCodeReaderException.Description = "Required Comm Lib is unavailable to support the the requested Type";
                    break;
                case 102:
                    barCodeReaderException.StatusCode = "ERROR_NULL_BUFFER_POINTER";
                    barCodeReaderException.Description = "Null buffer pointer";
                    break;
                case 103:
                    barCodeReaderException.StatusCode = "ERROR_INVALID_BUFFER_POINTER";
                    barCodeReaderException.Description = "Invalid buffer pointer";
                    break;
                case 104:
                    barCodeReaderException.StatusCode = "ERROR_INCORRECT_BUFFER_SIZE";
                    barCodeReaderException.Description = "Incorrect buffer size";
                    break;
                case 105:
                    barCodeReaderException.StatusCode = "ERROR_DUPLICATE_TYPES";
                    barCodeReaderException.Description = "Requested Type IDs are dupliceted";
                    break;
                case 106:
                    barCodeReaderException.StatusCode = "ERROR_INCORRECT_NUMBER_OF_TYPES";
                    barCodeReaderException.Description = "Incorrect value for number of Types";
                    break;
                case 107:
                    barCodeReaderException.StatusCode = "ERROR_INVALID_ARG";
                    barCodeReaderException.Description = "Invalid argument";
                    break;
                case 108:
                    barCodeReaderException.StatusCode = "ERROR_INVALSCANERID";
                    barCodeReaderException.Description = "Invalid scanner ID";
                    break;
                case 109:
                    barCodeReaderException.StatusCode = "ERROR_INCORRECT_NUMBER_OF_EVENTS";
                    barCodeReaderException.Description = "Incorrect value for number of Events IDs";
                    break;
                case 110:
                    barCodeReaderException.StatusCode = "ERROR_DUPLICATE_EVENTID";
                    barCodeReaderException.Description = "Events IDs are duplicated";
                    break;
                case 111:
                    barCodeReaderException.StatusCode = "ERROR_INVALID_EVENTID";
                    barCodeReaderException.Description = "Invalid value for Event ID";
                    break;
                case 112:
                    barCodeReaderException.StatusCode = "ERROR_DEVICE_UNAVAILABLE";
                    barCodeReaderException.Description = "Required device is unavailable";
                    break;
                case 113:
                    barCodeReaderException.StatusCode = "ERROR_INVALID_OPCODE";
                    barCodeReaderException.Description = "Opcode is invalid";
                    break;
                case 114:
                    barCodeReaderException.StatusCode = "ERROR_INVALID_TYPE";
                    barCodeReaderException.Description = "Invalid value for Type";
                    break;
                case 115:
                    barCodeReaderException.StatusCode = "ERROR_ASYNC_NOT_SUPPORTED";
                    barCodeReaderException.Description = "Opcode does not supportasynchronous method";
                    break;
                case 116:
                    barCodeReaderException.StatusCode = "ERROR_OPCODE_NOT_SUPPORTED";
                    barCodeReaderException.Description = "Device does not support the Opcode";
                    break;
                case 117:
                    barCodeReaderException.StatusCode = "ERROR_OPERATION_FAILED";
                    barCodeReaderException.Description = "Operation failed in device";
                    break;
                case 118:
                    barCodeReaderException.StatusCode = "ERROR_REQUEST_FAILED";
                    barCodeReaderException.Description = "Request failed in CoreScanner";
                    break;
                case 200:
                    barCodeReaderException.StatusCode = "ERROR_ALREADY_OPENED";
                    barCodeReaderException.Description = "CoreScanner is already opened";
                    break;
                case 201:
                    barCodeReaderException.StatusCode = "ERROR_ALREADY_CLOSED";
                    barCodeReaderException.Description = "CoreScanner is already closed";
                    break;
                case 202:
                    barCodeReaderException.StatusCode = "ERROR_CLOSED";
                    barCodeReaderException.Description = "CoreScanner is already closed";
                    break;
                case 300:
                    barCodeReaderException.StatusCode = "ERROR_INVALID_INXML";
                    barCodeReaderException.Description = "Malformed inXML";
                    break;
                case 301:
                    barCodeReaderException.StatusCode = "ERROR_XMLREADER_NOT_CREATED";
                    barCodeReaderException.Description = "XML Reader could not be instantiated";
                    break;
                case 302:
                    barCodeReaderException.StatusCode = "ERROR_XMLREADER_INPUT_NOT_SET";
                    barCodeReaderException.Description = "Input for XML Reader could not be set";
                    break;
                case 303:
                    barCodeReaderException.StatusCode = "ERROR_XMLREADER_PROPERTY_NOT_SET";
                    barCodeReaderException.Description = "XML Reader property could not be set";
                    break;
                case 304:
                    barCodeReaderException.StatusCode = "ERROR_XMLWRITER_NOT_CREATED";
                    barCodeReaderException.Description = "XML Writer could not be instantiated";
                    break;
                case 305:
                    barCodeReaderException.StatusCode = "ERROR_XMLWRITER_OUTPUT_NOT_SET";
                    barCodeReaderException.Description = "Output for XML Writer could not be set";
                    break;
                case 306:
                    barCodeReaderException.StatusCode = "ERROR_XMLWRITER_PROPERTY_NOT_SET";
                    barCodeReaderException.Description = "XML Writer property could not be set";
                    break;
                case 307:
                    barCodeReaderException.StatusCode = "ERROR_XML_ELEMENT_CANT_READ";
                    barCodeReaderException.Description = "Cannot read element from XML input";
                    break;
                case 308:
                    barCodeReaderException.StatusCode = "ERROR_XML_INVALID_ARG";
                    barCodeReaderException.Description = "Arguments in XML are not valid";
                    break;
                case 309:
                    barCodeReaderException.StatusCode = "ERROR_XML_WRITE_FAIL";
                    barCodeReaderException.Description = "Write to XML output string failed";
                    break;
                case 310:
                    barCodeReaderException.StatusCode = "ERROR_XML_INXML_EXCEED_LENGTH";
                    barCodeReaderException.Description = "InXML exceed length";
                    break;
                case 311:
                    barCodeReaderException.StatusCode = "ERROR_XML_EXCEED_BUFFER_LENGTH";
                    barCodeReaderException.Description = "Buffer length for typeexceeded";
                    break;
                case 400:
                    barCodeReaderException.StatusCode = "ERROR_NULL_POINTER";
                    barCodeReaderException.Description = "Null pointer";
                    break;
                case 401:
                    barCodeReaderException.StatusCode = "ERROR_DUPLICATE_CLIENT";
                    barCodeReaderException.Description = "Cannot add a duplicate client";
                    break;
                case 500:
                    barCodeReaderException.StatusCode = "ERROR_FW_INVALID_DATFILE";
                    barCodeReaderException.Description = "Invalid firmvare file";
                    break;
                case 501:
                    barCodeReaderException.StatusCode = "ERROR_FW_UPDATE_FAILED_IN_SCN";
                    barCodeReaderException.Description = "FW Update failed in scanner";
                    break;
                case 502:
                    barCodeReaderException.StatusCode = "ERROR_FW_READ_FAILED_DATFILE";
                    barCodeReaderException.Description = "Failed to read DAT file";
                    break;
                case 503:
                    barCodeReaderException.StatusCode = "ERROR_FW_UPDATE_INPROGRESS";
                    barCodeReaderException.Description = "Firmware Update is in progress (cannot proceed another FW Update or another command)";
                    break;
                case 504:
                    barCodeReaderException.StatusCode = "ERROR_FW_UPDATE_ALREADY_ABORTED";
                    barCodeReaderException.Description = "Firmware Update is already aborted";
                    break;
                case 505:
                    barCodeReaderException.StatusCode = "ERROR_FW_UPDATE_ABORTED";
                    barCodeReaderException.Description = "FW Update aborted";
                    break;
                case 506:
                    barCodeReaderException.StatusCode = "ERROR_FW_SCN_DETTACHED";
                    barCodeReaderException.Description = "Scanner is disconnected while updating firmware";
                    break;
                case 600:
                    barCodeReaderException.StatusCode = "STATUS_FW_SWCOMP_RESIDENT";
                    barCodeReaderException.Description = "The software component is already resident in the scanner";
                    break;
                // Not a status the driver returns: OnBarcodeEvent sets 1001 itself when a scanned
                // byte cannot be parsed.
                case 1001:
                    barCodeReaderException.StatusCode = "ERROR_SCANNER_OUTPUT";
                    barCodeReaderException.Description = "The output from the scanner cannot be decoded";
                    break;
                // Any unlisted code loses its number: status 999 gives StatusValue -1, so
                // OnMessage shows "-1 - NOT_DEFINED - ..." while Report still holds 999.
                default:
                    barCodeReaderException.StatusCode = "NOT_DEFINED";
                    barCodeReaderException.StatusValue = -1;
                    barCodeReaderException.Description = "This failure is not defined for this version of the library";
                    break;
            }
        }
    }
}

/*
 * Holds the application's translatable texts as StringValue entries, each pairing a language-file
 * key with built-in English text. StringValue looks its key up in section
 * CompactPlusConnect.Strings of the current LanguageIni on each call, fills placeholders when
 * arguments are given, and can show the result in a WinForms message box. WriteStrings finds every
 * entry by reflection and writes its current text into an ini file, giving a file that holds every
 * key. EnumToString applies the same kind of lookup to values of any type under a separate
 * section.
 */
using Diagram;
using System;
using System.Collections;
using System.Diagnostics.CodeAnalysis;
using System.Drawing.Imaging;
using System.Linq;
using System.Net.Mime;
using System.Reflection;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Threading;

namespace CompactPlusConnect.UI
{
    /// <summary>
    /// Every public static readonly field here must be a StringValue. WriteStrings casts each such
    /// field found by reflection, so a field of another type with those modifiers would make it
    /// throw InvalidCastException.
    /// </summary>
    public class Strings
    {
        /// <summary>
        /// The first argument is the key looked up in the language file; the second is the text
        /// passed as the default. Lookup never uses the field name, so renaming a field keeps its
        /// translations, but changing a key detaches them.
        /// </summary>
        public static readonly StringValue TMIN = new StringValue("TMin", "TMin");
        public static readonly StringValue TMAX = new StringValue("TMax", "TMax");
        public static readonly StringValue MIN_ATTENUATION = new StringValue("MinAttenuation", "MinAtn");
        public static readonly StringValue MAX_ATTENUATION = new StringValue("MaxAttenuation", "MaxAtn");
        public static readonly StringValue WARNING_CALCULATE_POLYNOM_FIRST = new StringValue("warning_calculate_polynom_order_first",
            "Please Calculate the Polynom first before saving it");
        /// <summary>
        /// Placeholders {0} and {1} are filled only through Get(params) or Show. With the default
        /// text, WARNING_WRONG_LENGTH.Get(8, 6) gives "Length expected 8 but was 6". Converting the
        /// entry straight to string leaves the braces in the text.
        /// </summary>
        public static readonly StringValue WARNING_WRONG_LENGTH = new StringValue("warning_wrong_length", "Length expected {0} but was {1}");
        public static readonly StringValue MESSAGE_TABLE_SAVED_TO_DEVICE = new StringValue("message_table_saved_to_device", "Saved Table To Device");
        public static readonly StringValue WARNING_COULDNT_SAVE_DATA_TO_DEVICE = new StringValue("warning_couldnt_save_data_to_device", "Couldn't save table to device");
        public static readonly StringValue MESSAGE_TABLE_SAVED_TO_FILE = new StringValue("message_table_saved_to_file", "Table save to {0}");
        /// <summary>
        /// The key is worded differently from the field name, and translation files must use the
        /// key.
        /// </summary>
        public static readonly StringValue ERROR_TABLE_LOAD_FROM_FILE_WRONG_LINES = new StringValue("error_table_saved_to_file_wrong_lines",
            "Error: Expected {0} lines but got {1}");
        public static readonly StringValue MESSAGE_MEASUREMENT_POINTS_SAVED_TO_FILE = new StringValue("message_measuring_points_saved_to_file",
            "Measurement points save to {0}");
        public static readonly StringValue WARNING_UNCOMMITTED_VALUE_NOT_CONFIGURED = new StringValue("warning_uncommitted_value_not_configured",
            "Warning, uncommitted Value is not Configurated. Please set it on \" IOPins \" first. ");
        public static readonly StringValue WARNING_COULDNT_ACTIVATE_SMART_RATIO_MEASUREMENT = new StringValue("warning_couldnt_activate_smart_ratio_measurement",
            "Warning, Couldn't activate Smart Ratio Measurement ");
        public static readonly StringValue WARNING_COULNT_SET_SLOPE = new StringValue("warning_coulnt_set_slope",
            "Warning: Slope couldn't be set.");
        public static readonly StringValue QUESTION = new StringValue("question", "Question");
        public static readonly StringValue QUESTION_UNSAFED_DATA = new StringValue("question_unsafed_data", "You have unsafed data. Do you want to apply the correction data to the device? ");
        public static readonly StringValue QUESTION_UNSAFED_MEASUREPOINTS = new StringValue("question_unsafed_measurepoints", "You have unsafed measurepoints. Do you want to save the measurementpoints?");
        public static readonly StringValue QUESTION_ACTIVATE_SMART_RATIO_MEASUREMENT = new StringValue("question_activate_smart_ratio_measurement",
            "You haven't activated the Smart Ratio Measurement. Do you want to do that now? ");
        public static readonly StringValue QUESTION_AVERAGE_SLOPE_CONTINUE = new StringValue("question_average_slope_continue",
            "You have applied the average slope for standard ratio measurement. \nDo you want to continue to configure smart ratio measurement (yes) \nor close this form and continue in standard ratio measurement mode (no)?");
        public static readonly StringValue QUESTION_RESTORE_SLOPE_CONTINUE = new StringValue("question_restore_slope_continue",
            "You have restored the slope for standard ratio measurement. \nDo you want to continue to configure smart ratio measurement (yes) \nor close this form and continue in standard ratio measurement mode (no)?");
        public static readonly StringValue ON = new StringValue("on", "ON");
        public static readonly StringValue OFF = new StringValue("off", "OFF");
        public static readonly StringValue AVERAGING_COUNT = new StringValue("averaging_count", "Averaging Count");
        public static readonly StringValue SLOPE = new StringValue("slope", "Slope");
        public static readonly StringValue AVERAGE_SLOPE = new StringValue("average_slope", "Average Slope");
        public static readonly StringValue POLYNOM_ORDER = new StringValue("polynom_order", "Polynom Order: ");
        public static readonly StringValue MEASURE_INTERVAL = new StringValue("measure_interval", "Measure Interval [s]");
        public static readonly StringValue CONTINUE_QUESTION = new StringValue("continue_question", "Continue?");
        public static readonly StringValue INPUT = new StringValue("input", "INPUT");
        public static readonly StringValue OUTPUT = new StringValue("output", "OUTPUT");
        public static readonly StringValue RESET_FACTORY_DEFAULT_QUESTION = new StringValue("reset_factory_default_question",
            "Do you want to restore the factory default settings? The current device settings will be lost.");
        public static readonly StringValue SET_AS_DEFAULT_QUESTION = new StringValue("set_as_default_question",
            "Do you want to save the current settings as default settings? The current default settings will be lost.");
        public static readonly StringValue SUCCESS = new StringValue("success", "Success");
        public static readonly StringValue RS485 = new StringValue("rs485", "RS485");
        public static readonly StringValue RS422 = new StringValue("rs422", "RS422");
        public static readonly StringValue MAX_ATTENUATION_REACHED = new StringValue("max_attenuation_reached", "Max Attenuation Reached behavior");
        public static readonly StringValue NOT_TEACHED_IN_BEHAVIOUR = new StringValue("not_teached_in_behaviour", "Outside taught limits");
        public static readonly StringValue YES = new StringValue("yes", "Yes");
        public static readonly StringValue NO = new StringValue("no", "No");
        public static readonly StringValue OK = new StringValue("ok", "OK");
        public static readonly StringValue FIRMWARE_UPDATE_ACTIVE = new StringValue("firmware_update_active", "Updating firmware... Do NOT disconnect the device.");
        public static readonly StringValue FIRMWARE_UPDATE_COMPLETED = new StringValue("firmware_update_completed", "Firmware update was successfully completed.");
        public static readonly StringValue FIRMWARE_UPDATE_DEVICE_NOT_FOUND = new StringValue("firmware_update_device_not_found", "No device found.Please check connection and try again.");
        public static readonly StringValue FIRMWARE_UPDATE_DOWNLOADING = new StringValue("firmware_update_downloading", "Downloading firmware...");
        public static readonly StringValue FIRMWARE_UPDATE_FAILED = new StringValue("firmware_update_failed", "Firmware update failed. Please reconnect the device and try again.");
        public static readonly StringValue FIRMWARE_UPDATE_LOOKING_FOR_NEW_VERSION = new StringValue("firmware_update_looking_for_new_version", "Looking for a new firmware version...");
        public static readonly StringValue FIRMWARE_UPDATE_MULTIPLE_DEVICES_FOUND = new StringValue("firmware_update_multiple_devices_found", "Multiple connected devices found. Please disconnect all other devices and try again.");
        public static readonly StringValue FIRMWARE_UPDATE_NO_INTERNET = new StringValue("firmware_update_no_internet", "Cannot connect to the server. Please check your network connection and try again.");
        public static readonly StringValue FIRMWARE_UPDATE_FAILURE = new StringValue("firmware_update_failure", "Update aborted due to the Device Type is unknown. Please contact support.");
        public static readonly StringValue FIRMWARE_UPDATE_FAILURE1 = new StringValue("firmware_update_failure1", "Update aborted while writing Factorydefault because the device is still in 'BurstMode'. Please contact Support");
        /// <summary>
        /// Takes the revision as {0}, so it has to be shown through one of the formatting calls.
        /// </summary>
        public static readonly StringValue FIRMWARE_UPDATE_NO_NEW_REVISION = new StringValue("firmware_update_no_new_revision", "Current firmware revision {0} is the latest. No updates available.");
        public static readonly StringValue FIRMWARE_UPDATE_SOFTWARE_TOO_OLD = new StringValue("firmware_update_software_too_old", "This software is obsolete and cannot be used for firmware update anymore. Please install the latest version and try again.");
        /// <summary>
        /// Needs two arguments, the current version and then the new one. ShowYesNoQuestion does
        /// not format, so used with it the placeholders would appear as written.
        /// </summary>
        public static readonly StringValue FIRMWARE_UPDATE_QUESTION = new StringValue("firmware_update_question", "Current firmware version: {0}. New firmware version: {1}. Update the device now?");
        public static readonly StringValue FIRMWARE_UPDATE_UNKNOWN_SERVER = new StringValue("firmware_update_unknown_server", "Unknown firmware server. Please check the file corporate.xml.");
        public static readonly StringValue FIRMWARE_UPDATE_WRONG_USB_SOCKET = new StringValue("firmware_update_wrong_usb_socket", "Current USB connection is not suitable for firmware update. Please connect the device via service USB socket on the side and try again.");
        public static readonly StringValue FIRMWARE_UPDATE_DFU_DEVICE_FOUND = new StringValue("firmware_update_dfu_device_found", "There is a DFU device connected to this PC - remove the DFU device and try again.");
        public static readonly StringValue FIRMWARE_UPDATE_TryopenComPort = new StringValue("firmware_update_TryopenComPort", "Write Factorydefault ...");
        public static readonly StringValue FIRMWARE_UPDATE_TryopenComPortfailed = new StringValue("firmware_update_TryopenComPortfailed", "Write Factorydefault Wait");
        public static readonly StringValue FIRMWARE_UPDATE_Cancel = new StringValue("firmware_update_Cancel", "Cancel");
        public static readonly StringValue PANEL_LOCKED = new StringValue("panel_locked", "Locked");
        public static readonly StringValue PANEL_UNLOCKED = new StringValue("panel_unlocked", "Unlocked");
        /// <summary>
        /// {0} receives the pin. Without arguments, Get returns the text with the placeholder still
        /// in it.
        /// </summary>
        public static readonly StringValue FIXED_AMBIENT_TEMPERATURE_EXTERNAL_ON = new StringValue("fixed_ambient_temperature_external_on", "External Ambient Temperature comes  from pin {0}");
        public static readonly StringValue FIXED_AMBIENT_TEMPERATURE_EXTERNAL_OFF = new StringValue("fixed_ambient_temperature_external_off",
            "To Configure External Ambient Temperature, please use the I/O Pins");
        public static readonly StringValue TRANSMITTED_RADIATION_EXTERNAL_ON = new StringValue("transmitted_radiation_external_on", "External Transmitted Radiation comes  from pin {0}");
        public static readonly StringValue TRANSMITTED_RADIATION_EXTERNAL_OFF = new StringValue("transmitted_radiation_external_off",
            "To Configure External Transmitted Radiation, please use the I/O Pins");
        public static readonly StringValue PEAKSPERSECOND_DEFAULT_NAME = new StringValue("peakspersecond_default_name", "Peaks Per Second: ");
        /// <summary>
        /// Expects eight arguments, {0} through {7}. Calling Get with fewer makes string.Format
        /// throw FormatException.
        /// </summary>
        public static readonly StringValue CURRENT_MATERIAL_TABLE_ENTRY_FORMAT = new StringValue("current_material_talbe_entry_format", "Entry: {0} Emission: {1} AL2Source: {2} Threshold: {3} Hysteresis: {4} Active: {5} DiffenrenceMode: {6} Normally: {7}");
        public static readonly StringValue CURRENT_MATERIAL_TABLE_ERROR = new StringValue("current_material_table_error", "Error retrieving current Material Table Entry");
        public static readonly StringValue CURRENT_MATERIAL_TABLE_INACTIVE = new StringValue("current_material_table_inactive", " Material Table isn't active");
        public static readonly StringValue DIAGARMSAVEPROCESS_NoDiskSpace = new StringValue("diagramsaveprocess_no_disk_space", "Not enough disk space");
        public static readonly StringValue DIAGARMSAVEPROCESS_CopyError = new StringValue("diagramsaveprocess_copyerror", "An error occurred while copying image files");
        /// <summary>
        /// Holds a single marker character instead of a sentence, but it can still be translated
        /// through its key.
        /// </summary>
        public static readonly StringValue MATERIAL_ENTRY_SELECTED = new StringValue("material_entry_selected", "*");
        public static readonly StringValue PARAMETERFORM_CLASSIC_MESSAGE = new StringValue("classicSelectionMessage", "The configuration dialog is now displayed in Classic view.");
        public static readonly StringValue PARAMETERFORM_SYSTEM_MESSAGE = new StringValue("systemviewSelectionMessage", "The configuration dialog is now displayed in System view.");
        public static readonly StringValue Error_Device_Got_Disconnected = new StringValue("error_device_got_disconnected", "The device got disconnected. Please check the connection.");
        public static readonly StringValue ERROR_FileNotFound = new StringValue("error_file_not_found", "File not found: {0}");

        /// <summary>
        /// The target file is read first, so entries already in it outside this section are kept
        /// when Save writes it back. For each entry, the text comes from the current language file,
        /// with the built-in text passed as the default. The output therefore lists every key,
        /// translated or not, and each value goes through State.Escape before it is written.
        /// </summary>
        public static void WriteStrings(string filename)
        {
            PyrometerCommunication.MemIniFile memini = new PyrometerCommunication.MemIniFile(filename);
            memini.ReadMemIniFile();
            System.Reflection.FieldInfo[] flds = GetConstants(typeof(Strings));
            foreach (FieldInfo field in flds)
            {
                StringValue v = (StringValue)field.GetValue(null);
                string value = State.Get().LanguageIni.GetString("CompactPlusConnect.Strings", v.key, v.defaultValue);
                memini.SetString("CompactPlusConnect.Strings", v.key, State.Escape(value));
            }
            memini.Save();
        }

        /// <summary>
        /// IsInitOnly keeps only readonly fields, so const and writable static fields are skipped.
        /// ArrayList.ToArray(Type) returns a typed FieldInfo array. The field order is whatever
        /// GetFields returns, and reflection does not guarantee that order.
        /// </summary>
        private static System.Reflection.FieldInfo[] GetConstants(System.Type type)
        {
            System.Collections.ArrayList constants = new System.Collections.ArrayList();

            foreach (FieldInfo fi in type.GetFields(BindingFlags.Static | BindingFlags.Public |
                BindingFlags.FlattenHierarchy))
            {
                if (fi.IsInitOnly)
                {
                    constants.Add(fi);
                }
            }

            return (System.Reflection.FieldInfo[])constants.ToArray(typeof(System.Reflection.FieldInfo));
        }

        /// <summary>
        /// Builds the key from the type's simple name and the value's text. For an enum named Mode
        /// holding Auto, the key is Mode_Auto, looked up in section CompactPlusConnect.CTxM.Enums
        /// with Auto as the default. Two types with the same name in different namespaces therefore
        /// share keys. A null o throws at ToString.
        /// </summary>
        public static string EnumToString<T>(T o)
        {
            string entry = typeof(T).Name + "_" + o.ToString();
            return State.Get().LanguageIni.GetString("CompactPlusConnect.CTxM.Enums", entry, o.ToString());
        }
    }

    /// <summary>
    /// Stores only a key and its built-in text, never a translation. Every read goes through
    /// State.Get().LanguageIni again, so a swapped language file is picked up on the next call.
    /// </summary>
    public class StringValue
    {
        /// <summary>
        /// Public, and read directly by WriteStrings as well as by Get.
        /// </summary>
        public readonly string key;
        public readonly string defaultValue;

        public StringValue(string key, string defaultValue)
        {
            this.key = key;
            this.defaultValue = defaultValue;
        }

        public string Get() => State.Get().LanguageIni.GetString("CompactPlusConnect.Strings", key, defaultValue);

        /// <summary>
        /// Lets an entry stand where a text is expected, e.g. MessageBox.Show(Strings.X).
        /// </summary>
        public static implicit operator string(StringValue value) => value.Get();

        /// <summary>
        /// If the text has unmatched braces, or more placeholders than arguments given,
        /// string.Format throws FormatException.
        /// </summary>
        public string Get(params object[] values) => string.Format(Get(), values);

        /// <summary>
        /// Always goes through string.Format, even with no arguments. A text with literal braces
        /// therefore throws here, although Get() would return it unchanged.
        /// </summary>
        public void Show(params object[] others) => System.Windows.Forms.MessageBox.Show(string.Format(this.Get(), others));

        /// <summary>
        /// Applies no formatting. The title is the translated QUESTION entry, and the result tells
        /// Yes from No.
        /// </summary>
        public System.Windows.Forms.DialogResult ShowYesNoQuestion() => System.Windows.Forms.MessageBox.Show(this.Get(), Strings.QUESTION.Get(), System.Windows.Forms.MessageBoxButtons.YesNo);
        /// <summary>
        /// Same as the call above, but the caller's title is used as given, without lookup.
        /// </summary>
        public System.Windows.Forms.DialogResult ShowYesNoQuestion(string title) => System.Windows.Forms.MessageBox.Show(this.Get(), title, System.Windows.Forms.MessageBoxButtons.YesNo);
    }
}

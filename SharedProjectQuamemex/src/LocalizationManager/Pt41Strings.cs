/*
 * Supplies every user-visible text of the app in four languages and picks one at each read. Each
 * property and GetDeleteMessage pass their four translations to T, which returns the one for the
 * current LanguageIndex. Nothing is cached, so changing the index switches every later read
 * without a restart. Culture follows the same index, so day names match the chosen texts. Every T
 * call has to keep the argument order English, Czech, Polish, German so that it lines up with the
 * index.
 */
using System.Globalization;

namespace SharedProjectQuamemex.LocalizationManager
{
    /// <summary>
    /// The app's texts in the languages the About picker offers, in its order: 0 English, 1 Czech,
    /// 2 Polish, 3 German. LanguageHelper sets LanguageIndex from SharedConfig.
    /// </summary>
    public static class Pt41Strings
    {
        /// <summary>
        /// Expected range is 0 to 3. It is internal, so only code in this assembly can switch the
        /// language, and it is the only state the class keeps.
        /// </summary>
        internal static int LanguageIndex { get; set; }

        /// <summary>
        /// Takes one text per language in picker order. Adding a language means adding a parameter
        /// here and a translation to every call.
        /// </summary>
        private static string T(string en, string cs, string pl, string de)
        {
            // Read on every call, so a text requested right after the index changes already comes
            // out in the new language.
            switch (LanguageIndex)
            {
                case 1: return cs;
                case 2: return pl;
                case 3: return de;
                // Index 0 and any value outside 1 to 3, such as -1 or 4, fall back to English, so
                // a bad stored index still shows text.
                default: return en;
            }
        }

        // Day names come from the picked language's culture, not the system's.
        internal static CultureInfo Culture => CultureInfo.GetCultureInfo(T("en", "cs", "pl", "de"));

        /// <summary>
        /// The translation is picked first and the name is then inserted at {0}. For name "Home"
        /// with index 3 the result is "Konfiguration Home löschen?". Braces inside a name pass
        /// through unchanged, since only the format string is parsed.
        /// </summary>
        public static string GetDeleteMessage(string name) => string.Format(T("Delete configuration {0}?", "Smazat konfiguraci {0}?", "Usunąć konfigurację {0}?", "Konfiguration {0} löschen?"), name);

        /// <summary>
        /// Each property below is a getter computed on read, so a string a caller stored earlier
        /// keeps the language it was read in.
        /// </summary>
        public static string AboutDevice => T("About device", "O zařízení", "O urządzeniu", "Über das Gerät");
        /// <summary>
        /// Property names do not always match their English text; this one reads as a search
        /// message. Callers refer to the name, so renaming a property means changing every call
        /// site, while the texts can change freely.
        /// </summary>
        public static string ActualiseNetworkList => T("Searching for networks...", "Vyhledávání sítí...", "Wyszukiwanie sieci...", "Netzwerke werden gesucht...");
        public static string Add => T("Add", "Přidat", "Dodaj", "Hinzufügen");
        /// <summary>
        /// Same word in all four languages; the call through T costs only the switch.
        /// </summary>
        public static string Auto => T("Auto", "Auto", "Auto", "Auto");
        public static string Boiler => T("Boiler", "Kotel", "Kocioł", "Kessel");
        public static string Cancel => T("Cancel", "Zrušit", "Anuluj", "Abbrechen");
        public static string ChangePassword => T("Change password", "Změnit heslo", "Zmień hasło", "Passwort ändern");
        public static string ChangeServicePassword => T("Change service password", "Změnit servisní heslo", "Zmień hasło serwisowe", "Servicepasswort ändern");
        public static string ChooseConfig => T("Choose configuration", "Vyberte konfiguraci", "Wybierz konfigurację", "Konfiguration wählen");
        public static string ClipAccordingCurrentUnit => T("Switch according to current unit", "Spínat podle aktuální jednotky", "Załączaj według bieżącej jednostki", "Schalten nach aktueller Einheit");
        public static string Confirm => T("Confirm", "Potvrzení", "Potwierdzenie", "Bestätigung");
        public static string Connect => T("Connect", "Připojit", "Połącz", "Verbinden");
        public static string Connected => T("Connected", "Připojeno", "Połączono", "Verbunden");
        public static string Connecting => T("Connecting...", "Připojování...", "Łączenie...", "Verbindung wird hergestellt...");
        public static string ConnectingToNetworkWifiEther => T("Connecting the converter to the network...", "Připojování převodníku k síti...", "Łączenie konwertera z siecią...", "Konverter wird mit dem Netzwerk verbunden...");
        /// <summary>
        /// Its wording refers to an OK button, whose label is the Ok text, identical in every
        /// language.
        /// </summary>
        public static string ConnectPreConverter => T("Connect the Wi-Fi/Ethernet converter with the USB cable, then press OK.", "Připojte převodník Wi-Fi/Ethernet kabelem USB a stiskněte OK.", "Podłącz konwerter Wi-Fi/Ethernet kablem USB i naciśnij OK.", "Schließen Sie den WLAN/Ethernet-Konverter per USB-Kabel an und drücken Sie OK.");
        public static string ConnectUsing => T("Connect using", "Připojit pomocí", "Połącz przez", "Verbinden über");
        public static string ConstantsSettings => T("Device constants", "Konstanty zařízení", "Stałe urządzenia", "Gerätekonstanten");
        public static string CopyDayToTitle => T("Copy day to", "Kopírovat den do", "Kopiuj dzień do", "Tag kopieren nach");
        public static string CopyProgramTitle => T("Copy program to zones", "Kopírovat program do zón", "Kopiuj program do stref", "Programm in Zonen kopieren");
        public static string Current => T("Current", "Aktuální", "Aktualna", "Aktuell");
        public static string DataTransferDirectionTitle => T("Data transfer direction", "Směr přenosu dat", "Kierunek przesyłu danych", "Richtung der Datenübertragung");
        public static string Delete => T("Delete", "Smazat", "Usuń", "Löschen");
        public static string Deleting => T("Deleting...", "Mazání...", "Usuwanie...", "Wird gelöscht...");
        public static string DeviceToPc => T("From device to PC", "Ze zařízení do PC", "Z urządzenia do PC", "Vom Gerät zum PC");
        public static string Disconnect => T("Disconnect", "Odpojit", "Rozłącz", "Trennen");
        public static string Disconnected => T("Disconnected", "Odpojeno", "Rozłączono", "Getrennt");
        public static string DisconnectingLoading => T("Disconnecting...", "Odpojování...", "Rozłączanie...", "Verbindung wird getrennt...");
        public static string DisconnectUsbCable => T("The converter is set up. Disconnect the USB cable.", "Převodník je nastaven. Odpojte kabel USB.", "Konwerter jest skonfigurowany. Odłącz kabel USB.", "Der Konverter ist eingerichtet. Ziehen Sie das USB-Kabel ab.");
        public static string Downturn => T("Setback temperature", "Útlumová teplota", "Temperatura obniżona", "Absenktemperatur");
        public static string EnterServiceMode => T("Enter service mode", "Vstoupit do servisního režimu", "Wejdź w tryb serwisowy", "Servicemodus aktivieren");
        public static string Error => T("Error", "Chyba", "Błąd", "Fehler");
        public static string Execute => T("Execute", "Provést", "Wykonaj", "Ausführen");
        public static string Export => T("Export", "Exportovat", "Eksportuj", "Exportieren");
        public static string FactoryResetButtonText => T("Factory reset", "Tovární nastavení", "Ustawienia fabryczne", "Werkseinstellungen");
        public static string FactoryResetConfirmText => T("Reset the device to factory settings?", "Obnovit tovární nastavení zařízení?", "Przywrócić ustawienia fabryczne urządzenia?", "Gerät auf Werkseinstellungen zurücksetzen?");
        public static string FileNotSelected => T("No file selected", "Nebyl vybrán žádný soubor", "Nie wybrano pliku", "Keine Datei ausgewählt");
        public static string GettingDataFromDeviceLoading => T("Reading data from the device...", "Načítání dat ze zařízení...", "Odczyt danych z urządzenia...", "Daten werden vom Gerät gelesen...");
        public static string HysteresisValveBoiler => T("Valve/boiler hysteresis", "Hystereze ventil/kotel", "Histereza zawór/kocioł", "Hysterese Ventil/Kessel");
        public static string Import => T("Import", "Importovat", "Importuj", "Importieren");
        /// <summary>
        /// Read through T after the index changes, so it already appears in the newly picked
        /// language.
        /// </summary>
        public static string LangChangedToastText => T("Language changed", "Jazyk byl změněn", "Język został zmieniony", "Sprache geändert");
        public static string Loading => T("Loading", "Načítání", "Ładowanie", "Laden");
        public static string LoadSettingsFromWifiEther => T("Reading converter settings...", "Načítání nastavení převodníku...", "Odczyt ustawień konwertera...", "Konvertereinstellungen werden gelesen...");
        public static string Manu => T("Manual", "Ruční", "Ręczny", "Manuell");
        /// <summary>
        /// Its text says the configuration list appears only from the next start.
        /// </summary>
        public static string MoreConfigsEnabledText => T("More configurations are on. The list of configurations shows at the next start.", "Více konfigurací je zapnuto. Seznam konfigurací se zobrazí při dalším spuštění.", "Wiele konfiguracji jest włączonych. Lista konfiguracji pojawi się przy następnym uruchomieniu.", "Mehrere Konfigurationen sind aktiv. Die Liste der Konfigurationen erscheint beim nächsten Start.");
        public static string NetworksFound => T("Networks found", "Sítě nalezeny", "Znaleziono sieci", "Netzwerke gefunden");
        public static string NetworkConfiguration => T("Network configuration", "Nastavení sítě", "Konfiguracja sieci", "Netzwerkkonfiguration");
        public static string NormalMode => T("Normal mode", "Normální režim", "Tryb normalny", "Normalbetrieb");
        public static string NotPriorityZone => T("No priority", "Bez priority", "Bez priorytetu", "Ohne Priorität");
        /// <summary>
        /// Kept short in every language (Vyp, Wył, Aus), like OnSwitchText.
        /// </summary>
        public static string OffSwitchText => T("Off", "Vyp", "Wył", "Aus");
        public static string Ok => T("OK", "OK", "OK", "OK");
        public static string OnSwitchText => T("On", "Zap", "Wł", "Ein");
        public static string PcToDevice => T("From PC to device", "Z PC do zařízení", "Z PC do urządzenia", "Vom PC zum Gerät");
        public static string Priority => T("Priority", "Priorita", "Priorytet", "Priorität");
        public static string Pump => T("Pump", "Čerpadlo", "Pompa", "Pumpe");
        public static string Rename => T("Rename", "Přejmenovat", "Zmień nazwę", "Umbenennen");
        public static string Saving => T("Saving...", "Ukládání...", "Zapisywanie...", "Wird gespeichert...");
        public static string SendingDataToDeviceLoading => T("Sending data to the device...", "Odesílání dat do zařízení...", "Wysyłanie danych do urządzenia...", "Daten werden an das Gerät gesendet...");
        public static string SetSSIDOfNetwork => T("Enter the network name", "Zadejte název sítě", "Wpisz nazwę sieci", "Netzwerknamen eingeben");
        public static string SettingsHeader => T("Settings", "Nastavení", "Ustawienia", "Einstellungen");
        /// <summary>
        /// A technical term left untranslated, yet still given four entries like every other text.
        /// </summary>
        public static string SSID => T("SSID", "SSID", "SSID", "SSID");
        public static string StartApMode => T("Starting access point mode...", "Spouštění režimu přístupového bodu...", "Uruchamianie trybu punktu dostępu...", "Access-Point-Modus wird gestartet...");
        public static string SummerMode => T("Summer mode", "Letní režim", "Tryb letni", "Sommerbetrieb");
        public static string TempCorrection => T("Temperature correction", "Korekce teploty", "Korekta temperatury", "Temperaturkorrektur");
        public static string TemperatureSensor => T("Temperature sensor", "Teplotní čidlo", "Czujnik temperatury", "Temperatursensor");
        public static string Thermostat => T("Thermostat", "Termostat", "Termostat", "Thermostat");
        /// <summary>
        /// Identical in all languages, like SSID.
        /// </summary>
        public static string Usb => T("USB", "USB", "USB", "USB");
        public static string UseMoreConfigs => T("Use more configurations", "Používat více konfigurací", "Używaj wielu konfiguracji", "Mehrere Konfigurationen verwenden");
        /// <summary>
        /// Names both Wi-Fi and wired LAN; only German writes WLAN instead of Wi-Fi.
        /// </summary>
        public static string Wifi => T("Wi-Fi/LAN", "Wi-Fi/LAN", "Wi-Fi/LAN", "WLAN/LAN");
        public static string Working => T("Working...", "Probíhá...", "Trwa...", "Bitte warten...");
        public static string WrongConfigName => T("Wrong configuration name", "Neplatný název konfigurace", "Nieprawidłowa nazwa konfiguracji", "Ungültiger Konfigurationsname");
        /// <summary>
        /// Zone is the same word in English and German but still has four entries, one per index.
        /// </summary>
        public static string Zone => T("Zone", "Zóna", "Strefa", "Zone");
    }
}

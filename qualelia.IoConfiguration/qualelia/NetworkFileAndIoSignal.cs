// Readable I/O configuration data types that no file declares (written by r032a from the callers in 032).
using System;
using System.ComponentModel;

namespace qualelia.Utility
{
    /// <summary>A file on a network share with the credentials to reach it.</summary>
    [Serializable]
    public class NetworkFile : INotifyPropertyChanged
    {
        private string path;
        private string username;
        private string password;

        public NetworkFile(string path, string username, string password, bool passwordEncrypted)
        {
            this.path = path;
            this.username = username;
            this.password = passwordEncrypted ? Crypt.Decrypt(password) : password;
        }

        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        public string Path
        {
            get { return path; }
            set { path = value; OnPropertyChanged(nameof(Path)); }
        }

        public string Username
        {
            get { return username; }
            set { username = value; OnPropertyChanged(nameof(Username)); }
        }

        public string Password
        {
            get { return password; }
            set { password = value; OnPropertyChanged(nameof(Password)); }
        }

        private void OnPropertyChanged(string name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }
}

namespace qualelia
{
    /// <summary>
    /// A signal of the I/O configuration as the module pages handle it: its number (Id), the PLC
    /// symbol it is linked to, for NC signals the variable it reads, and the value shown in the
    /// diagnostics: SetValue takes it from a diagnostics answer at an offset; a digital signal takes
    /// the bits of LinkedValue (a mask) from there. ErrorDescription is empty while the signal is
    /// fine. The signal classes (the driver's IoSignalBase, the NC signals, OPC items) are handled
    /// through it.
    /// </summary>
    public interface IoSignal
    {
        SignalId Id { get; }
        string Symbol { get; set; }
        qualelia.IoConfiguration.Sinumerik.NckVariable Variable { get; }
        int LinkedValue { get; set; }
        void SetValue(byte[] data, int offset);
        string ErrorDescription { get; }
    }
}

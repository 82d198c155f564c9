/*
 * Holds the user's connection and chart preferences and persists them to usercontext.xml in the
 * working directory. Each property setter stores the new value and then asks Common.OneLineThread
 * to run a Save under LockSave, so two saves never write the file at the same time. Load rebuilds
 * an instance from that file; if reading or parsing fails, the file is deleted and defaults are
 * used instead. The DataMember names fix the serialized element names, so renaming a field does
 * not break files that were already saved.
 */
using System.IO;
using System.Runtime.Serialization;

namespace MuseUI
{
    [DataContract]
    public class UserContext
    {
        [DataMember(Name = "MuseAddress")]
        string _museAddress = "";
        [DataMember(Name = "AutoConnect")]
        bool _autoConnect = false;
        [DataMember(Name = "ChartUpdateFrequency")]
        double _chartUpdateFrequency = 20.0;
        [DataMember(Name = "SelectedMuseChartType")]
        MuseLibrary.MuseChartType _museChartType = MuseLibrary.MuseChartType.Eeg;
        [DataMember(Name = "NotchFrequency")]
        int _notchFrequency = 60;

        public void Save()
        {
            using (StreamWriter sw = new StreamWriter("usercontext.xml"))
            {
                sw.Write(GenericSerialiser.Serialize(this));
            }
        }
        
        /// <summary>
        /// The lazy creation in LockSave covers deserialization, which does not run field
        /// initialisers. Without it, _lockSave would be null after Load. It is atomic, so two
        /// saves starting together take the same lock.
        /// </summary>
        private object _lockSave = new object();
        public object LockSave
        {
            get
            {
                // Installs a new lock object only while the field is still null, then returns
                // whichever object ended up stored.
                System.Threading.Interlocked.CompareExchange(ref _lockSave, new object(), null);
                return _lockSave;
            }
        }

        void ThreadedSave()
        {
            // The lock serialises saves from quick successive setter calls; each Save writes the
            // fields as they are at the moment it runs.
            Common.OneLineThread.Start(() => { lock (LockSave) { Save(); } });
        }

        public static UserContext Load()
        {
            UserContext user;

            try
            {
                using (StreamReader sr = new StreamReader("usercontext.xml"))
                {
                    user = (UserContext)GenericSerialiser.Deserialize(sr.ReadToEnd(), typeof(UserContext));
                }
            }
            catch
            {
                // Any failure, whether the file is missing, unreadable or malformed, discards the
                // file so that the next save starts fresh from defaults.
                File.Delete("usercontext.xml");
                user = new UserContext();
            }

            return user;
        }

        public double ChartUpdateFrequency
        {
            get
            {
                return _chartUpdateFrequency;
            }
            set
            {
                _chartUpdateFrequency = value;
                // Every setter saves, even when the new value equals the old one.
                ThreadedSave();
            }
        }

        public bool AutoConnect
        {
            get
            {
                return _autoConnect;
            }
            set
            {
                _autoConnect = value;
                ThreadedSave();
            }
        }

        public string MuseAddress
        {
            get
            {
                return _museAddress;
            }
            set
            {
                _museAddress = value;
                ThreadedSave();
            }
        }

        public MuseLibrary.MuseChartType MuseChartType
        {
            get
            {
                return _museChartType;
            }
            set
            {
                _museChartType = value;
                ThreadedSave();
            }
        }
        
        public int NotchFrequency
        {
            get
            {
                return _notchFrequency;
            }
            set
            {
                _notchFrequency = value;
                ThreadedSave();
            }
        }
    }
}

using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;
using SelviDex.Business;
using SelviDex.Dto.LoginDto;
using SelviDex.QuayVe.reader;

namespace IxroVio.Tests
{
    /// <summary>Starts the back-end replacement (stubs/ApiServer) in-process and points the business layer at it.</summary>
    public static class TestBackend
    {
        public static string BaseUrl;
        static ApiServer.Server server;

        /// <summary>A fresh server (fresh seed data) on a free loopback port; the previous one is stopped.</summary>
        public static void Start()
        {
            server?.Stop();
            var probe = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
            probe.Start();
            int port = ((System.Net.IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            server = ApiServer.Server.Start(port, null);
            BaseUrl = server.BaseUrl;
            AuthenBll.AuthEndpoint = InitSettingBll.AuthEndpoint = BaseUrl + "/api";
            DanhMucBll.AdminApiUrl = StationBll.AdminApiUrl = QuayVeBll.AdminApiUrl = BaseUrl + "/api/admin";
            QuayVeBll.UserApiUrl = QuayUserAPIVeBll.UserApiUrl = BaseUrl + "/api/user";
            GlobalData._setting.AuthApiUrl = BaseUrl + "/api";
            GlobalData._setting.UserApiUrl = BaseUrl + "/api/user";
            InitSettingBll.LoginData = GlobalData._LoginData = null;
        }

        public static LoginOutput SignIn(string email = "banve01@quayve.local", string password = "123456")
        {
            var login = AuthenBll.fnDoLogin(new LoginInput { email = email, password = password });
            InitSettingBll.LoginData = GlobalData._LoginData = login;
            return login;
        }

        /// <summary>Fresh server, banve01 signed in at counter Q01 of station 3, the station and the line stations loaded as sign-in does.</summary>
        public static void StartAtCounter()
        {
            Start();
            SignIn();
            GlobalData._setting.StationID = 3;
            GlobalData._setting.QUAYNUM = "Q01";
            GlobalData._setting.TicketSecretKey = "000102030405060708090A0B0C0D0E0F101112131415161718191A1B1C1D1E1F";
            GlobalData._station = StationBll.GetStationByID(3).station;
            var lines = StationBll.GetListStationByTuyen();
            GlobalData.ListGaTuyen2A = lines.tuyen2A;
            GlobalData.ListGaTuyen31 = lines.tuyen31;
        }
    }

    /// <summary>Drives the forms: an STA thread, private members, message pumping, message boxes answered.</summary>
    public static class TestForms
    {
        public const BindingFlags All = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;

        /// <summary>Runs body on an STA thread, then stops its message box answers (Mono's timers outlive the thread)
        /// and closes the forms it left open; rethrows its exception.</summary>
        public static void Sta(Action body)
        {
            Exception error = null;
            var t = new Thread(() =>
            {
                try { body(); } catch (Exception e) { error = e; }
                foreach (var boxes in MessageBoxes.Running.ToList()) boxes.Dispose();
                foreach (Form f in Application.OpenForms.Cast<Form>().ToList()) f.Close();
            });
            t.SetApartmentState(ApartmentState.STA);
            t.Start();
            t.Join();
            if (error != null)
                ExceptionDispatchInfo.Capture(error).Throw();
        }

        public static T Get<T>(object o, string name) => (T)o.GetType().GetField(name, All).GetValue(o);

        public static void Set(object o, string name, object value) => o.GetType().GetField(name, All).SetValue(o, value);

        public static object Call(object o, string name, params object[] args) => o.GetType().GetMethod(name, All).Invoke(o, args);

        /// <summary>Pumps messages until done() or ms pass; returns done().</summary>
        public static bool WaitFor(Func<bool> done, int ms = 30000)
        {
            var until = DateTime.Now.AddMilliseconds(ms);
            while (!done() && DateTime.Now < until)
            {
                Application.DoEvents();
                Thread.Sleep(20);
            }
            return done();
        }

        /// <summary>
        /// From now on (until disposed, at the latest when Sta ends) every message box is read into the list and answered with
        /// answer where it has that button, else OK; every other open form is handed to other.
        /// </summary>
        public static MessageBoxes Answer(DialogResult answer = DialogResult.OK, Action<Form> other = null) => new MessageBoxes(answer, other);

        /// <summary>Runs act, answering its message boxes as above; returns their texts.</summary>
        public static List<string> Answer(Action act, DialogResult answer = DialogResult.OK)
        {
            using (var boxes = Answer(answer))
            {
                act();
                return boxes;
            }
        }

        /// <summary>The folder of the NFC reader stand-in (a card is a file in it); the reader runs once per process.</summary>
        public static string NfcFolder()
        {
            if (string.IsNullOrEmpty(GlobalData._setting.NFCFOLDER))
                GlobalData._setting.NFCFOLDER = Path.Combine(Path.GetTempPath(), "nfc-" + Path.GetRandomFileName());
            NFCCard.LookupCard("Access IS NFC0 0");
            return ((Stubs.NfcReader.NfcFolderReader)typeof(NFCCard).GetField("reader", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).Folder;
        }
    }

    /// <summary>The texts of the message boxes answered by TestForms.Answer.</summary>
    public sealed class MessageBoxes : List<string>, IDisposable
    {
        internal static readonly List<MessageBoxes> Running = new List<MessageBoxes>();
        readonly System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 50 };

        public MessageBoxes(DialogResult answer, Action<Form> other)
        {
            Running.Add(this);
            var seen = new HashSet<Form>();
            timer.Tick += (s, e) =>
            {
                foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
                {
                    if (f.GetType().Name != "MessageBoxForm")
                        other?.Invoke(f);
                    else if (seen.Add(f))
                    {
                        Add(TestForms.Get<string>(f, "msgbox_text"));
                        f.DialogResult = TestForms.Get<MessageBoxButtons>(f, "msgbox_buttons").ToString().Contains(answer.ToString()) ? answer : DialogResult.OK;
                    }
                }
            };
            timer.Start();
        }

        public void Dispose()
        {
            Running.Remove(this);
            timer.Stop();
            timer.Dispose();
        }
    }
}

/*
 * Polls the zKillboard RedisQ listen endpoint in the background and raises ZKillEventHandler with
 * a ZKillKill for each killmail it receives. A one-second timer starts the BackgroundWorker
 * whenever it is idle and the feed is not paused, so only one DoWork runs at a time and the next
 * poll begins on the first tick after the last one ends. DoWork downloads one reply, backs off
 * after error responses and empty replies, shortens the value into a string and builds the kill
 * from the victim and the final-blow attacker. After more than 50 counted errors, an error
 * response pauses the feed until Resume.
 */
using Quesadilla.Classes.Events;
using Quesadilla.Classes.ESIData;
using Serilog;
using System;
using System.Collections.Concurrent;
using System.Net.Http;
using System.ComponentModel;
using System.Threading;
using Newtonsoft.Json;
using System.Timers;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using System.Linq;

namespace Quesadilla.Classes.ZKill
{
    public class ZKillRedisQ
    {
        // Taken at each use: the feed is built before Program configures the logger.
        private Serilog.ILogger log => Serilog.Log.ForContext<ZKillRedisQ>();

        /// <summary>
        /// Raised from DoWork on a worker thread, not the UI thread. A kill is only built when a
        /// handler is attached, so replies that arrive with no subscriber are dropped.
        /// </summary>
        public event EventHandler<ZKillEventArgs> ZKillEventHandler;

        private BackgroundWorker Worker;

        /// <summary>
        /// Only blocks new polls; a request already running still finishes and can still raise the
        /// event.
        /// </summary>
        private bool FeedPaused;

        private bool FeedRunning;

        private System.Timers.Timer PollTimer;

        /// <summary>
        /// Appended to the listen URL as the queue ID and unique per instance.
        /// </summary>
        private string ZkillQueueId = "Quesadilla" + System.Guid.NewGuid().ToString();

        /// <summary>
        /// Counts failed requests and error responses; only Resume resets it.
        /// </summary>
        private int ZkillErrorCount;

        public ZKillRedisQ()
        {
            Worker = new BackgroundWorker();
            Worker.WorkerSupportsCancellation = true;
            Worker.WorkerReportsProgress = false;
            Worker.DoWork += DoWork;
            Worker.RunWorkerCompleted += RunWorkerCompleted;

            // One-second interval with AutoReset, so Tick keeps firing whether or not the worker
            // is busy.
            PollTimer = new System.Timers.Timer()
            {
                Interval = 1000,
                AutoReset = true,
                Enabled = true
            };
            PollTimer.Elapsed += Tick;
        }

        /// <summary>
        /// Runs on a thread-pool thread; RunWorkerAsync would throw if the worker were already
        /// busy, which the IsBusy test avoids.
        /// </summary>
        private void Tick(object sender, EventArgs e)
        {
            if (!Worker.IsBusy && !FeedPaused)
            {
                Worker.RunWorkerAsync();
            }
        }

        /// <summary>
        /// Only sets the flag read by Tick; the current request is not cancelled.
        /// </summary>
        public void Pause()
        {
            Serilog.Log.Error("ZKill RedisQ processing PAUSED");
            FeedPaused = true;
        }

        /// <summary>
        /// Also clears the error count, so the 50-error limit starts over.
        /// </summary>
        public void Resume()
        {
            Serilog.Log.Error("ZKill RedisQ processing RESUMED");
            FeedPaused = false;
            ZkillErrorCount = 0;

        }

        private void RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // A kill that could not be read or handled in DoWork ends up here.
            if (e.Error != null)
            {
                log.Error(e.Error, "ZKill RedisQ kill could not be processed");
            }
        }

        private void DoWork(object sender, DoWorkEventArgs e)
        {

            // When ZKILL_REDISQ_URL is set it replaces the base URL, and the queue ID is still
            // appended, so the variable must end where the ID belongs, e.g. with "?queueID=".
            string URL = (Environment.GetEnvironmentVariable("ZKILL_REDISQ_URL") ?? "https://redisq.zkillboard.com/listen.php?queueID=") + ZkillQueueId;

            string jsonResult = string.Empty;

            ZKillRedistQData kmdata;

            // The blocking .Result calls hold only the worker thread, not the timer or the UI.
            try
            {
                using HttpClient HTTP = new HttpClient();
                using HttpResponseMessage response = HTTP.GetAsync(URL).Result;
                if (response.IsSuccessStatusCode)
                {
                    jsonResult = response.Content.ReadAsStringAsync().Result;
                }
                else
                {
                    // Any non-success status becomes the "Error" marker handled below.
                    jsonResult = "Error";
                }
            }
            catch
            {
                // log it
                log.Error("ZKill RedisQ request failed");
                // Network failures and timeouts raise the count but skip both the pause test and
                // the sleep, so the next tick retries after about a second.
                ZkillErrorCount++;
                return;
            }

            if (jsonResult == "Error")
            {
                log.Error("Getting error back from ZKill - sleeping worker");
                ZkillErrorCount++;
                // The limit is only tested here: after 51 counted errors, the next error response
                // calls Pause. Exceptions alone raise the count but never pause the feed.
                if (ZkillErrorCount > 50)
                {
                    Pause();
                }
                // Sleeps the worker 500 s, a little over eight minutes. IsBusy stays true all that
                // time, so Tick starts nothing meanwhile.
                System.Threading.Thread.Sleep(500000);
                return;
            }


            // Invalid JSON throws here, and the exception reaches RunWorkerCompleted through
            // e.Error.
            kmdata = JsonConvert.DeserializeObject<ZKillRedistQData>(jsonResult);

            // A reply with no package carries no kill. The 10 s sleep keeps the worker busy, which
            // delays the next poll.
            if (kmdata == null || kmdata.Package == null)
            {
                System.Threading.Thread.Sleep(10000);
                return;
            }


            if (this.ZKillEventHandler != null)
            {
                // First throws if no attacker has FinalBlow set; RunWorkerCompleted then logs it.
                ZKillRedisQAttacker killer = kmdata.Package.Killmail.Attackers.Where(o => o.FinalBlow).First();

                string totalValue = "";
                // Shortens the value: 850000 gives "850k" and 250000000 gives "250m", because k
                // and m truncate; 3460000000 gives "3.5b", because b and t round to one decimal.
                // Anything under 1000 gives "0k", and the decimal separator follows the current
                // culture.
                if (kmdata.Package.Zkb.TotalValue < 1000000)
                {
                    totalValue = Math.Truncate(kmdata.Package.Zkb.TotalValue / 1000).ToString() + "k";
                }
                else if (kmdata.Package.Zkb.TotalValue < 1000000000)
                {
                    totalValue = Math.Truncate(kmdata.Package.Zkb.TotalValue / 1000000).ToString() + "m";
                }
                else if (kmdata.Package.Zkb.TotalValue < 1000000000000)
                {
                    totalValue = Math.Round(kmdata.Package.Zkb.TotalValue / 1000000000, 1).ToString() + "b";
                }
                else
                {
                    totalValue = Math.Round(kmdata.Package.Zkb.TotalValue / 1000000000000, 1).ToString() + "t";
                }

                // SolarSystemName, RegionName, VictimCharacterName and the other display fields
                // stay unset here; ZKill.EnqueueZKillAlert fills the victim name later.
                ZKillKill killToAdd = new ZKillKill()
                {
                    ID = kmdata.Package.ID,
                    SolarSystemId = kmdata.Package.Killmail.SolarSystemId,
                    Timestamp = kmdata.Package.Killmail.Timestamp,
                    TimeAdded = System.DateTime.Now,

                    VictimAllianceId = kmdata.Package.Killmail.Victim.AllianceId,
                    VictimCharacterId = kmdata.Package.Killmail.Victim.CharacterId,

                    VictimCorporationId = kmdata.Package.Killmail.Victim.CorporationId,
                    VictimShipTypeId = kmdata.Package.Killmail.Victim.ShipTypeId,
                    KillerAllianceId = killer.AllianceId,
                    KillerCharacterId = killer.CharacterId,
                    KillerCorporationId = killer.CorporationId,
                    KillerShipTypeId = killer.ShipTypeId,
                    KillerWeaponTypeId = killer.WeaponTypeId,
                    href = kmdata.Package.Zkb.Href,
                    NPC = kmdata.Package.Zkb.Npc,
                    TotalValue = totalValue,
                    Expired = false
                };

                // Yell

                ZKillEventHandler(this, new ZKillEventArgs(killToAdd));


            }
        }

    }

    /// <summary>
    /// JSON shape of one RedisQ reply; Package is null when the reply carries no kill.
    /// </summary>
    public class ZKillRedistQData
    {
        [JsonProperty("package")]
        public ZKillRedistQPackage Package { get; set; }
    }

    /// <summary>
    /// killID sits on the package itself, next to the killmail and zkb blocks.
    /// </summary>
    public class ZKillRedistQPackage
    {
        [JsonProperty("killID")]
        public long ID { get; set; }

        [JsonProperty("killmail")]
        public ZKillRedisQKillmail Killmail { get; set; }

        [JsonProperty("zkb")]
        public ZkillRedisQZkb Zkb { get; set; }
    }

    /// <summary>
    /// Only the attackers, solar system, time and victim are copied into ZKillKill; killmail_id is
    /// read but not copied.
    /// </summary>
    public class ZKillRedisQKillmail
    {
        [JsonProperty("attackers")]
        public List<ZKillRedisQAttacker> Attackers { get; set; }

        [JsonProperty("killmail_id")]
        public long ID { get; set; }

        [JsonProperty("killmail_time")]
        public DateTimeOffset Timestamp { get; set; }

        [JsonProperty("solar_system_id")]
        public long SolarSystemId { get; set; }

        [JsonProperty("victim")]
        public ZKillRedisQVictim Victim { get; set; }
    }

    /// <summary>
    /// Fields missing from the JSON keep their defaults, so an attacker with no character_id gets
    /// CharacterId 0.
    /// </summary>
    public class ZKillRedisQAttacker
    {
        [JsonProperty("character_id")]
        public long CharacterId { get; set; }

        [JsonProperty("corporation_id")]
        public long CorporationId { get; set; }

        [JsonProperty("alliance_id")]
        public long AllianceId { get; set; }

        [JsonProperty("damage_done")]
        public long DamageDone { get; set; }

        [JsonProperty("faction_id")]
        public long FactionId { get; set; }

        [JsonProperty("final_blow")]
        public bool FinalBlow { get; set; }

        [JsonProperty("security_status")]
        public long SecurityStatus { get; set; }

        [JsonProperty("ship_type_id")]
        public long ShipTypeId { get; set; }

        [JsonProperty("weapon_type_id")]
        public long WeaponTypeId { get; set; }
    }

    /// <summary>
    /// CharacterId is 0 when absent, which GetCharacterName maps to "*NO ONE*".
    /// </summary>
    public class ZKillRedisQVictim
    {

        [JsonProperty("alliance_id")]
        public long AllianceId { get; set; }

        [JsonProperty("character_id")]
        public long CharacterId { get; set; }

        [JsonProperty("corporation_id")]
        public long CorporationId { get; set; }

        [JsonProperty("damage_taken")]
        public long DamageTaken { get; set; }

        [JsonProperty("ship_type_id")]
        public long ShipTypeId { get; set; }
    }

    /// <summary>
    /// DoWork reads only Href, Npc and TotalValue from this block; TotalValue is the number that
    /// gets shortened into ZKillKill.TotalValue.
    /// </summary>
    public class ZkillRedisQZkb
    {
        [JsonProperty("awox")]
        public bool Awox { get; set; }

        [JsonProperty("fittedValue")]
        public double FittedValue { get; set; }

        [JsonProperty("hash")]
        public string Hash { get; set; }

        [JsonProperty("href")]
        public string Href { get; set; }

        [JsonProperty("locationID")]
        public long LocationId { get; set; }

        [JsonProperty("npc")]
        public bool Npc { get; set; }

        [JsonProperty("points")]
        public long Points { get; set; }

        [JsonProperty("solo")]
        public bool Solo { get; set; }

        [JsonProperty("totalValue")]
        public double TotalValue { get; set; }
    }

}

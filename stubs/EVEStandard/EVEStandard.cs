// Stand-in for the EVEStandard ESI client library (not served by any registry here): only the
// members that the two programs call. It does a real HTTP GET against ESI; the base address is
// taken from the environment variable ESI_BASE_URL, else the public ESI address.
using System;
using System.Net.Http;
using System.Threading.Tasks;
using EVEStandard.API;
using EVEStandard.Enumerations;
using EVEStandard.Models;
using EVEStandard.Models.API;
using Newtonsoft.Json;

namespace EVEStandard.Enumerations
{
    public enum DataSource
    {
        Tranquility
    }
}

namespace EVEStandard.Models
{
    public class CharacterInfo
    {
        [JsonProperty("name")]
        public string Name { get; set; }
    }
}

namespace EVEStandard.Models.API
{
    public class ESIModelDTO<T>
    {
        public T Model { get; set; }
    }
}

namespace EVEStandard.API
{
    public class CharacterApi
    {
        private readonly HttpClient http;
        private readonly DataSource dataSource;

        internal CharacterApi(HttpClient http, DataSource dataSource)
        {
            this.http = http;
            this.dataSource = dataSource;
        }

        /// <summary>
        /// Reads a character's public information; a failed call throws.
        /// </summary>
        public async Task<ESIModelDTO<CharacterInfo>> GetCharacterPublicInfoV5Async(int characterId)
        {
            HttpResponseMessage response = await http.GetAsync($"characters/{characterId}/?datasource={dataSource.ToString().ToLowerInvariant()}").ConfigureAwait(false);
            response.EnsureSuccessStatusCode();
            string json = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
            return new ESIModelDTO<CharacterInfo> { Model = JsonConvert.DeserializeObject<CharacterInfo>(json) };
        }
    }
}

namespace EVEStandard
{
    public class EVEStandardAPI
    {
        public const string DefaultBaseUrl = "https://esi.evetech.net/latest/";

        public CharacterApi Character { get; }

        public EVEStandardAPI(string userAgent, DataSource dataSource, TimeSpan timeout)
        {
            string baseUrl = Environment.GetEnvironmentVariable("ESI_BASE_URL");
            HttpClient http = new HttpClient { BaseAddress = new Uri((string.IsNullOrEmpty(baseUrl) ? DefaultBaseUrl : baseUrl).TrimEnd('/') + "/"), Timeout = timeout };
            http.DefaultRequestHeaders.UserAgent.ParseAdd(userAgent);
            Character = new CharacterApi(http, dataSource);
        }
    }
}

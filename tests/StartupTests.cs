/*
 * Hosts the overlay Startup in Kestrel on a free local port and requests its pages over HTTP. With
 * one character holding one ISK line of 46875, the ISK page shows that figure and includes its
 * stylesheet. A character without ISK lines gets an empty figure, and an unknown path returns 404.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using Microsoft.AspNetCore.Hosting;
using Quesadilla;
using Quesadilla.Classes;
using Xunit;

namespace Tests
{
    public class StartupTests
    {
        [Fact]
        public void TheOverlayHostServesAPageFigureAndNotFound()
        {
            TestEnvironment.Reset();
            Program.CharacterList.Add(new Character() { CharacterName = "Alpha Pilot" });
            Program.ISK["Alpha Pilot"] = new List<IskLine>() { new IskLine() { TimeAdded = DateTime.Now, IskAmount = 46875 } };
            int port = TestEnvironment.FreePort();
            IWebHost host = new WebHostBuilder().UseKestrel().UseStartup<Startup>().UseUrls("http://localhost:" + port).Build();
            host.Start();
            // The host is started before the using block, so the host and the client are disposed
            // together at its end.
            using (host)
            using (HttpClient http = new HttpClient() { BaseAddress = new Uri("http://localhost:" + port) })
            {
                string page = http.GetStringAsync("/OBS.ISK").Result;

                // Building the expected text with the same "0,000 ISK" format keeps the assert
                // independent of the culture's group separator, e.g. 46,875 ISK.
                Assert.Contains("<div class=iskperhour>" + 46875.ToString("0,000 ISK") + "</div>", page);
                Assert.Contains(".iskcontainer {", page);
                Assert.Contains("<div class=iskperhour></div>", http.GetStringAsync("/OBS.ISK?toon=Bravo%20Pilot").Result);
                Assert.Equal(HttpStatusCode.NotFound, http.GetAsync("/nothing").Result.StatusCode);
            }
        }
    }
}

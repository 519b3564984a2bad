/*
 * Answers every HTTP request by matching the request path against "/" plus each configured CSSData
 * name. An unmatched path gets a bare 404, and a match gets an HTML page built fresh from the
 * program's shared state. The page embeds the stylesheet itself and adds each block (ISK rate,
 * mining rate, mining table, latest alert, kill feed) only when the stylesheet text mentions that
 * block's class selector. A refresh meta tag makes the browser reload the page every five seconds,
 * so the figures keep up. The optional toon query value goes on to the rate and mining lookups.
 */
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Quesadilla.Classes;
using Quesadilla.Classes.Configuration;
using Quesadilla.Classes.ZKill;

namespace Quesadilla
{
    /// <summary>
    /// Serves one OBS overlay page per configured stylesheet at /Name; the page holds the figures
    /// whose class names the stylesheet styles. ?toon=name narrows ISK and mining to one character.
    /// </summary>
    public class Startup
    {
        public void Configure(IApplicationBuilder app)
        {
            app.Run(async context =>
            {
                // Find returns the first entry whose name matches. The comparison is ordinal and
                // case-sensitive, so /Overlay and /overlay are different pages, and any query
                // string is not part of Path.
                CSSData page = Program.MainConfiguration.CSSData.Find(o => "/" + o.Name == context.Request.Path.Value);
                if (page == null)
                {
                    context.Response.StatusCode = 404;
                    return;
                }
                context.Response.ContentType = "text/html; charset=utf-8";
                // With no toon parameter, StringValues.ToString gives an empty string, and that
                // empty string is what the lookups receive.
                await context.Response.WriteAsync(BuildPage(page, context.Request.Query["toon"].ToString()));
            });
        }

        private static string BuildPage(CSSData page, string toon)
        {
            StringBuilder html = new StringBuilder("<!DOCTYPE html><html><head><meta charset=utf-8><meta http-equiv=refresh content=5><style>" + page.CSS + "</style></head><body>");
            // Each check is a plain substring test on the stylesheet text, so a selector such as
            // .iskperhourbig also turns the ISK block on.
            if (page.CSS.Contains(".iskperhour"))
            {
                html.Append("<div class=iskcontainer><div class=iskperhour>" + Program.GetIskLastHour(toon) + "</div></div>");
            }
            if (page.CSS.Contains(".miningperhour"))
            {
                html.Append("<div class=miningcontainer><div class=miningperhour>" + Program.GetMiningLastHour(toon) + "</div></div>");
            }
            if (page.CSS.Contains(".miningTable"))
            {
                html.Append("<div class=miningTable>");
                foreach (KeyValuePair<string, List<MiningDetails>> character in Program.GetMiningLastHourDetail(toon, false))
                {
                    foreach (MiningDetails detail in character.Value)
                    {
                        // Character and item names are HTML-encoded before they go into the
                        // markup. Amounts use N0, so 1500 shows as 1,500 under an English culture.
                        html.Append("<div class=miningRow><div class=miningCharacter>" + WebUtility.HtmlEncode(character.Key) + "</div><div class=miningItem>" + WebUtility.HtmlEncode(detail.MiningItem)
                            + "</div><div class=miningAmount>" + detail.MiningAmount.ToString("N0") + "</div><div class=miningWastage>" + detail.WastageAmount.ToString("N0") + "</div></div>");
                    }
                }
                html.Append("</div>");
            }
            if (page.CSS.Contains(".alert"))
            {
                // Only the last entry in ActiveAlerts is shown. With none, ?. yields null,
                // HtmlEncode hands null back, and concatenating null adds nothing, so an empty div
                // is written.
                html.Append("<div class=alert>" + WebUtility.HtmlEncode(Program.ActiveAlerts.LastOrDefault()?.AlertText) + "</div>");
            }
            if (page.CSS.Contains(".zkill"))
            {
                foreach (ZKillKill kill in Program.ZKillHandler.ZKillKills)
                {
                    // Only the victim name is substituted into the {zkillVictim} placeholder, and
                    // it is HTML-encoded first. The rest of the markup is used as ToFeedHtml
                    // returns it.
                    html.Append(kill.ToFeedHtml().Replace("{zkillVictim}", WebUtility.HtmlEncode(kill.VictimCharacterName)));
                }
            }
            return html.Append("</body></html>").ToString();
        }
    }
}

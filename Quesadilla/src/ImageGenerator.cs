using Quesadilla.Classes.Queues;
using Quesadilla.Classes.SolarSystems;
using Quesadilla.Classes.ZKill;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace Quesadilla.Classes
{
    public class ImageGenerator
    {

        private const int TRANSPARENT_BORDER_WIDTH = 1;
        private static int BORDER_WIDTH = 1;
        private static int TEXT_SIZE = 20;

        private static int CIRCLE_INITIAL_GAP = 3;
        private static int CIRCLE_INCREASE_GAP = 7;

        private const double LY_SCALING = 9.46E+12;

        private const int CIRCLE_RADIUS = 3;
        private const int TEXT_OFFSET = 2;
        private const int INCURSION_CLOUD_SIZE = 60;
        private const int SYSTEM_CIRCLE_SIZE = CIRCLE_RADIUS * 2;
        private const float MINIMUM_TEXT_SIZE = 10F;

        private const int MINIMUM_BLOB_SIZE = 3;
        private const int MINIMUM_CIRCLE_SIZE = 3;
        private const int MINIMUM_CIRCLE_MULTIPLER = 3;

        public static void DrawSystemName(Graphics g, int X, int Y, string text, System.Drawing.Color c, float textSize = 10F)
        {

            // Infinity arises when the caller's scale divisor was zero.
            if (textSize < MINIMUM_TEXT_SIZE || float.IsInfinity(textSize))
            {
                textSize = MINIMUM_TEXT_SIZE;
            }

            using (Font aFont = new Font("Verdana", textSize, FontStyle.Regular))
            using (Brush brush = new SolidBrush(c))
            {
                g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
                var idealTextSizeF = g.MeasureString(text, aFont);

                // The text is centred horizontally on X and placed just under the system circle.
                g.DrawString(text, aFont,
                    brush,
                    X - idealTextSizeF.Width / 2,
                    Y + CIRCLE_RADIUS + TEXT_OFFSET);
            }
        }

        /// <summary>
        /// Draws a minimap of the path, optionally widened by closeSystems jumps, onto a new image
        /// the size of srcImage. It returns the intel and kill text through extraInformation, and
        /// the systems with their pixel positions through returnMinimapSystems.
        /// </summary>
        public static Image ClipMiniMap(Image srcImage, PathInfo path, int closeSystems, int mapScale, bool rawXY, ref string extraInformation,
            ref List<MinimapSystem> returnMinimapSystems, bool showSystemText, bool Border, System.Drawing.Color BorderColor,
            System.Drawing.Color LineColourNormal, System.Drawing.Color LineColourOutOfRegion, System.Drawing.Color LineColourRoute, System.Drawing.Color SystemColourNormal, System.Drawing.Color SystemColourRoute,
              System.Drawing.Color SystemColourFrom, System.Drawing.Color SystemColourTo,
              System.Drawing.Color SystemColourText,
              System.Drawing.Color ZKillColour, System.Drawing.Color IntelColour, System.Drawing.Color AltColour, System.Drawing.Color IncursionColour,
              System.Drawing.Color IceColour,
              int? animationCycleIntel, int? animationCycleKills, int? animationCycleAlts, bool defaultTextSize = false, bool showOutOfRegion = false)
        {

            double MAP_MULTIPLIER = 30D;
            Image destImage = new Bitmap(srcImage.Width, srcImage.Height, srcImage.PixelFormat);
            int borderWidth = 2;

            StringBuilder stringBuilder = new StringBuilder();

            Point centrePoint = new Point((srcImage.Width / 2) - 1, (srcImage.Height / 2) - 1);

            using (Graphics graph = Graphics.FromImage(destImage))
            {
                using (Brush brush = new SolidBrush(Color.FromKnownColor(KnownColor.PaleGoldenrod)))
                {
                    graph.FillRectangle(brush, 0, 0, destImage.Width, destImage.Height);
                }

                if (Border)
                {
                    // Border
                    using (Brush brush = new SolidBrush(BorderColor))
                    {
                        graph.FillRectangle(brush, TRANSPARENT_BORDER_WIDTH, TRANSPARENT_BORDER_WIDTH, destImage.Width - TRANSPARENT_BORDER_WIDTH * 2, destImage.Height - TRANSPARENT_BORDER_WIDTH * 2);
                    }
                    // Border background color of the map
                    using (Brush brush = new SolidBrush(Color.FromKnownColor(KnownColor.PaleGoldenrod)))
                    {
                        graph.FillRectangle(brush,
                        borderWidth,
                        borderWidth,
                        destImage.Width - borderWidth * 2,
                        destImage.Height - borderWidth * 2);
                    }
                }
                else
                {
                    // Border background color of the map
                    using (Brush brush = new SolidBrush(Color.FromKnownColor(KnownColor.PaleGoldenrod)))
                    {
                        graph.FillRectangle(brush,
                        1,
                        1,
                        destImage.Width - 2,
                        destImage.Height - 2);
                    }

                }

                // Without a starting system only the plain background is returned, and
                // extraInformation and the system list are left unchanged.
                if (path == null || path.FromSystemId == 0)
                {
                    return destImage;
                }

                SolarSystem originSolarSystem = Program.Universe.SolarSystems[path.FromSystemId];
                List<MinimapSystem> systems = new List<MinimapSystem>();
                List<MinimapConnection> links = new List<MinimapConnection>();
                SolarSystem lastSolarSystem = originSolarSystem;

                foreach (int nextSystemID in path.PathSystems)
                {
                    SolarSystem nextSolarSystem = Program.Universe.SolarSystems[nextSystemID];

                    // Systems are matched by name, so a repeated system on the path is added once,
                    // and lastSolarSystem advances only when a new system is added.
                    if (systems.Where(o => o.solarSystem.Name == nextSolarSystem.Name).Count() == 0)
                    {
                        // Coordinates are relative to the path's first system, so that system
                        // lands at 0,0. Raw coordinates are scaled by LY_SCALING and subtracted in
                        // the opposite order from the other coordinate set, so the two modes
                        // mirror each other.
                        systems.Add(new MinimapSystem() { solarSystem = nextSolarSystem, fromSystem = nextSystemID == path.FromSystemId, toSystem = nextSystemID == path.ToSystemId, route = true, textDisplay = (nextSystemID == path.FromSystemId || nextSystemID == path.ToSystemId), X = rawXY ? (int)Math.Round((originSolarSystem.X - nextSolarSystem.X) / LY_SCALING) : (int)Math.Round(nextSolarSystem.DotlanX - originSolarSystem.DotlanX), Y = rawXY ? (int)Math.Round((originSolarSystem.Y - nextSolarSystem.Y) / LY_SCALING) : (int)Math.Round(nextSolarSystem.DotlanY - originSolarSystem.DotlanY) });

                        if (nextSolarSystem != originSolarSystem)
                        {
                            links.Add(new MinimapConnection
                            {
                                FromSystem = lastSolarSystem,
                                ToSystem = nextSolarSystem,
                                route = true,
                                P1 = rawXY ? new Point((int)Math.Round((originSolarSystem.X - lastSolarSystem.X) / LY_SCALING), (int)Math.Round((originSolarSystem.Y - lastSolarSystem.Y) / LY_SCALING)) : new Point((int)Math.Round(lastSolarSystem.DotlanX - originSolarSystem.DotlanX), (int)Math.Round(lastSolarSystem.DotlanY - originSolarSystem.DotlanY)),
                                P2 = rawXY ? new Point((int)Math.Round((originSolarSystem.X - nextSolarSystem.X) / LY_SCALING), (int)Math.Round((originSolarSystem.Y - nextSolarSystem.Y) / LY_SCALING)) : new Point((int)Math.Round(nextSolarSystem.DotlanX - originSolarSystem.DotlanX), (int)Math.Round(nextSolarSystem.DotlanY - originSolarSystem.DotlanY))
                            });
                        }
                        lastSolarSystem = nextSolarSystem;
                    }
                }


                // Each pass grows the map by one jump around every system already shown. New
                // systems are gathered in translated and added after the pass, because adding to
                // systems while it is being enumerated would throw.
                if (closeSystems > 0)
                {
                    List<MinimapSystem> translated = new List<MinimapSystem>();
                    for (int iLoops = 0; iLoops < closeSystems; iLoops++)
                    {
                        foreach (MinimapSystem mapSystem in systems)
                        {
                            foreach (SolarSystemConnectionData connection in mapSystem.solarSystem.ConnectedTo)
                            {
                                SolarSystem linkedSolarSystem = Program.Universe.SolarSystems[connection.ToSystemId];

                                if (showOutOfRegion || linkedSolarSystem.RegionName == originSolarSystem.RegionName)
                                {
                                    // This is looked up before the neighbour is added, so a system
                                    // added in this pass is not yet visible here and the link is
                                    // drawn as non-route.
                                    var foundLinked = systems.Where(o => o.solarSystem.Id == linkedSolarSystem.Id).FirstOrDefault();
                                    // A neighbour is skipped if it is already on the map or was
                                    // already picked up in this pass, which keeps systems reached
                                    // from two sides from being added twice.
                                    if (systems.Where(o => o.solarSystem.Name == linkedSolarSystem.Name).Count() == 0 && translated.Where(o => o.solarSystem.Name == linkedSolarSystem.Name).Count() == 0)
                                    {
                                        translated.Add(new MinimapSystem() { solarSystem = linkedSolarSystem, fromSystem = false, toSystem = false, route = false, textDisplay = false, X = rawXY ? (int)Math.Round((originSolarSystem.X - linkedSolarSystem.X) / LY_SCALING) : (int)Math.Round(linkedSolarSystem.DotlanX - originSolarSystem.DotlanX), Y = rawXY ? (int)Math.Round((originSolarSystem.Y - linkedSolarSystem.Y) / LY_SCALING) : (int)Math.Round(linkedSolarSystem.DotlanY - originSolarSystem.DotlanY) });
                                    }

                                    // Links are undirected for this check, so A to B and B to A
                                    // are drawn only once.
                                    if (links.Where(o => (o.FromSystem.Id == mapSystem.solarSystem.Id && o.ToSystem.Id == connection.ToSystemId) || (o.ToSystem.Id == mapSystem.solarSystem.Id && o.FromSystem.Id == connection.ToSystemId)).Count() == 0)
                                    {
                                        links.Add(new MinimapConnection
                                        {
                                            FromSystem = mapSystem.solarSystem,
                                            ToSystem = linkedSolarSystem,
                                            route = mapSystem.route && foundLinked != null && foundLinked.route,
                                            P1 = rawXY ? new Point((int)Math.Round((originSolarSystem.X - mapSystem.solarSystem.X) / LY_SCALING), (int)Math.Round((originSolarSystem.Y - mapSystem.solarSystem.Y) / LY_SCALING)) : new Point((int)Math.Round(mapSystem.solarSystem.DotlanX - originSolarSystem.DotlanX), (int)Math.Round(mapSystem.solarSystem.DotlanY - originSolarSystem.DotlanY)),
                                            P2 = rawXY ? new Point((int)Math.Round((originSolarSystem.X - linkedSolarSystem.X) / LY_SCALING), (int)Math.Round((originSolarSystem.Y - linkedSolarSystem.Y) / LY_SCALING)) : new Point((int)Math.Round(linkedSolarSystem.DotlanX - originSolarSystem.DotlanX), (int)Math.Round(linkedSolarSystem.DotlanY - originSolarSystem.DotlanY))
                                        });
                                    }
                                }
                            }
                        }
                        systems.AddRange(translated);
                        translated.Clear();
                    }
                }


                //Find the bounds
                int maxX = 0;
                int maxY = 0;
                int minX = 0;
                int minY = 0;


                foreach (MinimapSystem currentSystem in systems)
                {
                    maxX = Math.Max(maxX, currentSystem.X);
                    maxY = Math.Max(maxY, currentSystem.Y);
                    minX = Math.Min(minX, currentSystem.X);
                    minY = Math.Min(minY, currentSystem.Y);

                }

                int maximumLength = Math.Max(maxX - minX, maxY - minY);
                int imageSize = Math.Min(srcImage.Width, srcImage.Height) - TRANSPARENT_BORDER_WIDTH - BORDER_WIDTH - 8;

                // The divisor is rounded to a whole number, so when the spread is less than about
                // half of 0.8 of the image it becomes 0 and the scaling block below is skipped,
                // drawing in raw units. Example: spread 2000, image 200 gives 2000/160 = 12.5,
                // which rounds to 12 (banker's rounding).
                MAP_MULTIPLIER = (int)Math.Round((maximumLength) / (imageSize * 0.8));
                // mapScale is a percentage, so 100 keeps the fitted scale and 50 halves the
                // divisor, doubling the drawn spread.
                MAP_MULTIPLIER *= mapScale / 100D;

                // Bounds are reset and taken again after scaling, because the centring below needs
                // the scaled extent.
                maxX = 0;
                maxY = 0;
                minX = 0;
                minY = 0;

                // With a zero or negative multiplier the coordinates stay unscaled, and the later
                // size divisions by MAP_MULTIPLIER give infinity, or NaN for a first ring's zero gap,
                // which the IsInfinity and IsNaN checks fall back from.
                if (MAP_MULTIPLIER > 0)
                {

                    foreach (MinimapSystem currentSystem in systems)
                    {
                        currentSystem.X = (int)Math.Round(currentSystem.X / MAP_MULTIPLIER);
                        currentSystem.Y = (int)Math.Round(currentSystem.Y / MAP_MULTIPLIER);

                        maxX = Math.Max(maxX, currentSystem.X);
                        maxY = Math.Max(maxY, currentSystem.Y);
                        minX = Math.Min(minX, currentSystem.X);
                        minY = Math.Min(minY, currentSystem.Y);

                    }
                    foreach (MinimapConnection minimapConnection in links)
                    {
                        minimapConnection.P1 = new Point((int)Math.Round(minimapConnection.P1.X / MAP_MULTIPLIER), (int)Math.Round(minimapConnection.P1.Y / MAP_MULTIPLIER));
                        minimapConnection.P2 = new Point((int)Math.Round(minimapConnection.P2.X / MAP_MULTIPLIER), (int)Math.Round(minimapConnection.P2.Y / MAP_MULTIPLIER));
                    }
                }

                int realX = centrePoint.X;
                int realY = centrePoint.Y;
                // A lone system keeps the image centre as origin, since its offset from itself is
                // zero.
                if (systems.Count > 1)
                {
                    // The origin is shifted so the scaled bounding box sits in the middle of the
                    // image, then moved by any negative minimum so the leftmost or topmost system
                    // stays inside the image.
                    realX = ((srcImage.Width - (maxX - minX)) / 2) - TRANSPARENT_BORDER_WIDTH - BORDER_WIDTH - CIRCLE_RADIUS - 1;
                    realY = ((srcImage.Height - (maxY - minY)) / 2) - TRANSPARENT_BORDER_WIDTH - BORDER_WIDTH - CIRCLE_RADIUS - 1;

                    if (minX < 0)
                    {
                        realX += Math.Abs(minX);
                    }
                    if (minY < 0)
                    {
                        realY += Math.Abs(minY);
                    }

                }

                Point realImagePointCentre = new Point(realX, realY);

                // Label size shrinks as the map is scaled down but never drops below the minimum;
                // defaultTextSize pins it to the minimum.
                float multiplier = defaultTextSize ? MINIMUM_TEXT_SIZE : TEXT_SIZE / (float)MAP_MULTIPLIER;
                if (multiplier < MINIMUM_TEXT_SIZE)
                {
                    multiplier = MINIMUM_TEXT_SIZE;
                }

                foreach (MinimapSystem incursionSystem in systems.Where(o => o.solarSystem.Incursion))
                {
                    Point realPoint = new Point(realImagePointCentre.X + incursionSystem.X, realImagePointCentre.Y + incursionSystem.Y);

                    using Brush brush = new SolidBrush(Color.FromArgb(255, IncursionColour));

                    float cloudSize = INCURSION_CLOUD_SIZE / (float)MAP_MULTIPLIER;
                    if (float.IsInfinity(cloudSize))
                    {
                        cloudSize = INCURSION_CLOUD_SIZE;
                    }

                    graph.FillEllipse(brush, realPoint.X - cloudSize, realPoint.Y - cloudSize, cloudSize * 2, cloudSize * 2);
                }




                foreach (MinimapConnection mapLine in links)
                {
                    Point realPointA = new Point(realImagePointCentre.X + mapLine.P1.X, realImagePointCentre.Y + mapLine.P1.Y);
                    Point realPointB = new Point(realImagePointCentre.X + mapLine.P2.X, realImagePointCentre.Y + mapLine.P2.Y);
                    using Pen linePen = new Pen(mapLine.route ? LineColourRoute : (originSolarSystem.RegionName == mapLine.ToSystem.RegionName ? LineColourNormal : LineColourOutOfRegion), 1);
                    graph.DrawLine(linePen, realPointA, realPointB);
                }

                // Systems are painted after links and incursion clouds so their dots lie on top of
                // the lines.
                foreach (MinimapSystem currentSystem in systems)
                {
                    // Starts at -1 so the first ring drawn (kills, intel or alts, in that order)
                    // gets offset 0 and each further ring sits one gap further out.
                    int offset = -1;

                    Point realPoint = new Point(realImagePointCentre.X + currentSystem.X, realImagePointCentre.Y + currentSystem.Y);

                    float sysCircleSize = SYSTEM_CIRCLE_SIZE / (float)MAP_MULTIPLIER;
                    if (sysCircleSize < MINIMUM_CIRCLE_SIZE || float.IsInfinity(sysCircleSize))
                    {
                        sysCircleSize = MINIMUM_CIRCLE_SIZE;
                    }
                    System.Drawing.Color thisColour = SystemColourNormal;
                    if (currentSystem.route)
                    {
                        thisColour = SystemColourRoute;
                    }
                    if (currentSystem.fromSystem)
                    {
                        thisColour = SystemColourFrom;
                    }

                    if (currentSystem.toSystem)
                    {
                        thisColour = SystemColourTo;
                    }
                    using Brush brush = new SolidBrush(thisColour);
                    graph.FillEllipse(brush, realPoint.X - sysCircleSize, realPoint.Y - sysCircleSize, sysCircleSize * 2, sysCircleSize * 2);

                    if (currentSystem.solarSystem.IceField)
                    {
                        DrawSystemName(graph, realPoint.X, realPoint.Y, "*", IceColour, multiplier);
                    }

                    if (currentSystem.solarSystem.Kills != null && currentSystem.solarSystem.Kills.Count() > 0)
                    {
                        using Pen killPen = new Pen(ZKillColour, 2);
                        offset++;

                        // Only the gap term is divided by the scale, so the first ring always has
                        // the initial gap of 3 when the scale is finite. Example: offset 1, scale
                        // 2 gives 3 + 7/2 = 6.5.
                        float killCircleSize = CIRCLE_INITIAL_GAP + (CIRCLE_INCREASE_GAP * offset) / (float)MAP_MULTIPLIER;
                        if (killCircleSize < MINIMUM_CIRCLE_SIZE || float.IsInfinity(killCircleSize) || float.IsNaN(killCircleSize))
                        {
                            // Each ring kind uses its own fallback size here: 9 for kills, the
                            // system circle size for intel and the minimum size for alts.
                            killCircleSize = 9;
                        }
                        if (animationCycleKills == null)
                        {
                            graph.DrawEllipse(killPen, realPoint.X - (sysCircleSize + killCircleSize), realPoint.Y - (sysCircleSize + killCircleSize), (sysCircleSize + killCircleSize) * 2, (sysCircleSize + killCircleSize) * 2);
                        }
                        else
                        {
                            float[] dashValues = { 1, 1, 2, 2, 4, 4 };
                            killPen.DashPattern = dashValues;

                            // The animation cycle rotates the dashed ring's start angle, in steps
                            // of 30, 20 and 10 degrees for kills, intel and alts, so each kind
                            // turns at its own speed.
                            graph.DrawArc(killPen, realPoint.X - (sysCircleSize + killCircleSize), realPoint.Y - (sysCircleSize + killCircleSize), (sysCircleSize + killCircleSize) * 2, (sysCircleSize + killCircleSize) * 2, 1 * 30 * animationCycleKills.Value, 360);
                        }


                        foreach (ZKillKill kill in currentSystem.solarSystem.Kills)
                        {
                            stringBuilder.AppendLine("ZKILL " + kill.Timestamp.ToString("HH:mm:ss") + " " + kill.SolarSystemName + " " + kill.VictimShipName + " " + kill.VictimCharacterName);
                        }
                    }

                    if (currentSystem.solarSystem.Alerts != null)
                    {
                        // Only plain intel reports count here; faction, decloak and kill-linked
                        // alerts are left out.
                        if (currentSystem.solarSystem.Alerts.Where(o => o.isFaction == false && o.isDecloak == false && o.Kill == null).Count() > 0)
                        {
                            using Pen pen = new Pen(IntelColour, 2);
                            offset++;

                            float circleSize = CIRCLE_INITIAL_GAP + (CIRCLE_INCREASE_GAP * offset) / (float)MAP_MULTIPLIER;
                            if (circleSize < MINIMUM_CIRCLE_SIZE || float.IsInfinity(circleSize) || float.IsNaN(circleSize))
                            {
                                circleSize = SYSTEM_CIRCLE_SIZE;
                            }

                            if (animationCycleIntel == null)
                            {
                                graph.DrawEllipse(pen, realPoint.X - (sysCircleSize + circleSize), realPoint.Y - (sysCircleSize + circleSize), (sysCircleSize + circleSize) * 2, (sysCircleSize + circleSize) * 2);
                            }
                            else
                            {
                                float[] dashValues = { 4, 4, 2, 2, 1, 1 };
                                pen.DashPattern = dashValues;

                                graph.DrawArc(pen, realPoint.X - (sysCircleSize + circleSize), realPoint.Y - (sysCircleSize + circleSize), (sysCircleSize + circleSize) * 2, (sysCircleSize + circleSize) * 2, 1 * 20 * animationCycleIntel.Value, 360);
                            }

                            foreach (AlertQueueItem alert in currentSystem.solarSystem.Alerts.Where(o => o.isFaction == false && o.isDecloak == false && o.Kill == null))
                            {
                                stringBuilder.AppendLine(alert.Entry.LogTime + " " + alert.Entry.LineContent);
                            }
                        }
                    }

                    // A ring is drawn where another running client, other than the active one, is
                    // located.
                    if (Program.CharacterList.Where(o => o.IsClientActive && !o.IsCurrentlActiveClient && o.LocationId == currentSystem.solarSystem.Id).Count() > 0)
                    {
                        using Pen pen = new Pen(AltColour, 2);
                        offset++;

                        float circleSize = CIRCLE_INITIAL_GAP + (CIRCLE_INCREASE_GAP * offset) / (float)MAP_MULTIPLIER;
                        if (circleSize < MINIMUM_CIRCLE_SIZE || float.IsInfinity(circleSize) || float.IsNaN(circleSize))
                        {
                            circleSize = MINIMUM_CIRCLE_SIZE;
                        }
                        if (animationCycleAlts == null)
                        {
                            graph.DrawEllipse(pen, realPoint.X - (sysCircleSize + circleSize), realPoint.Y - (sysCircleSize + circleSize), (sysCircleSize + circleSize) * 2, (sysCircleSize + circleSize) * 2);

                        }
                        else
                        {
                            float[] dashValues = { 4, 4, 2, 2, 1, 1 };
                            pen.DashPattern = dashValues;
                            graph.DrawArc(pen, realPoint.X - (sysCircleSize + circleSize), realPoint.Y - (sysCircleSize + circleSize), (sysCircleSize + circleSize) * 2, (sysCircleSize + circleSize) * 2, 1 * 10 * animationCycleAlts.Value, 360);

                        }
                    }


                }


                if (showSystemText)
                {

                    foreach (MinimapSystem currentSystem in systems)
                    {
                        if (currentSystem.textDisplay)
                        {
                            Point realPoint = new Point(realImagePointCentre.X + currentSystem.X, realImagePointCentre.Y + currentSystem.Y);

                            DrawSystemName(graph, realPoint.X, realPoint.Y, currentSystem.solarSystem.Name, SystemColourText, multiplier);

                        }
                    }

                }

                extraInformation = stringBuilder.ToString();
                // The caller's list is cleared under a lock, then systems are moved to image pixel
                // coordinates and the reference is replaced by the new list. A caller holding the
                // old list sees it empty.
                if (returnMinimapSystems != null)
                {
                    lock (returnMinimapSystems)
                    {
                        returnMinimapSystems.Clear();
                        foreach (MinimapSystem currentSystem in systems)
                        {
                            currentSystem.X = currentSystem.X + realImagePointCentre.X;
                            currentSystem.Y = currentSystem.Y + realImagePointCentre.Y;
                        }
                        returnMinimapSystems = systems;
                    }
                }
                return destImage;
            }
        }


        /// <summary>
        /// Returns a copy of srcImage drawn inside a circle with an optional outer ring and a value
        /// text in a fixed 135-pixel band at the bottom. The band assumes images well over 135
        /// pixels tall.
        /// </summary>
        public static Image ClipToCircle(Image srcImage, PointF center, float radius, System.Drawing.Color backGround, System.Drawing.Color circleColour, int circleWidth, string isk, System.Drawing.Color iskColour, bool showBar, System.Drawing.Color barColor)
        {
            int BAR_HEIGHT = 135;
            Image destImage = new Bitmap(srcImage.Width, srcImage.Height, srcImage.PixelFormat);
            using (Graphics g = Graphics.FromImage(destImage))
            {
                RectangleF r = new RectangleF(center.X - radius, center.Y - radius, radius * 2, radius * 2);
                // The inner circle is reduced by circleWidth on every side; the ring is what is
                // left between r and r2.
                RectangleF r2 = new RectangleF(center.X - radius + circleWidth, center.Y - radius + circleWidth, radius * 2 - (circleWidth * 2), radius * 2 - (circleWidth * 2));

                RectangleF fullImageRegion = new RectangleF(0, 0, srcImage.Width, srcImage.Height);

                g.SmoothingMode = SmoothingMode.AntiAlias;

                if (backGround != System.Drawing.Color.Transparent)
                {
                    using (Brush brush = new SolidBrush(backGround))
                    {
                        g.FillRectangle(brush,
                        0,
                        0,
                        destImage.Width,
                        destImage.Height);
                    }
                }

                // The ring colour is filled across the whole outer circle first, and the image
                // drawn inside r2 then leaves only the border visible.
                if (circleWidth > 0)
                {
                    using GraphicsPath path = new GraphicsPath();
                    path.AddEllipse(r);
                    g.SetClip(path);
                    using (Brush brush = new SolidBrush(circleColour))
                    {
                        g.FillRectangle(brush,
                        0,
                        0,
                        destImage.Width,
                        destImage.Height);
                    }
                }

                using GraphicsPath path2 = new GraphicsPath();
                path2.AddEllipse(r2);
                g.SetClip(path2);

                g.DrawImage(srcImage, 0, 0);

                g.ResetClip();


                // The font size is the band height less 20, so the text nearly fills the band; it
                // is right-aligned and not trimmed.
                using (Font aFont = new Font("Arial", BAR_HEIGHT - 20, FontStyle.Bold))
                {
                    using StringFormat aStringFormat = new StringFormat()
                    {
                        Alignment = StringAlignment.Far,
                        LineAlignment = StringAlignment.Center,
                        Trimming = StringTrimming.None
                    };

                    if (showBar)
                    {
                        using Brush barBrush = new SolidBrush(barColor);
                        g.FillRectangle(barBrush, 0, srcImage.Height - BAR_HEIGHT, srcImage.Width, BAR_HEIGHT);
                    }

                    using Brush iskBrush = new SolidBrush(iskColour);
                    g.DrawString(isk,
                        aFont,
                         iskBrush,
                            new RectangleF(0, srcImage.Height - BAR_HEIGHT, srcImage.Width, BAR_HEIGHT),
                            aStringFormat);
                }
                return destImage;
            }
        }

        /// <summary>
        /// Enhance default paint method of Label control by adding TextRenderingHint.AntiAlias
        /// </summary>
        /// <param name="e">original event arguments from paint event handler</param>
        public static void PaintDrawText(PaintEventArgs e, Label l)
        {
            TextFormatFlags flags = TextFormatFlags.Right;
            // Only left-aligned labels draw left-aligned; every other alignment, centre included,
            // draws right-aligned.
            if (l.TextAlign == System.Drawing.ContentAlignment.TopLeft ||
                l.TextAlign == System.Drawing.ContentAlignment.BottomLeft ||
                l.TextAlign == System.Drawing.ContentAlignment.MiddleLeft
                )
            {
                flags = TextFormatFlags.Default;
            }
            flags |= TextFormatFlags.WordBreak;
            e.Graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;

            TextRenderer.DrawText(e.Graphics, l.Text, l.Font,
                new System.Drawing.Rectangle(l.Left, l.Top, l.Width, l.Height),
                l.ForeColor, flags);
        }

        /// <summary>
        /// Draws text with TextRenderingHint.AntiAlias and returns its measured size
        /// </summary>
        /// <param name="e">original event arguments from paint event handler</param>
        public static Size PaintDrawText(PaintEventArgs e, string s, int x, int y, Color c, System.Drawing.Font f)
        {
            TextFormatFlags flags = TextFormatFlags.Default;

            flags |= TextFormatFlags.WordBreak;
            e.Graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;

            // The size is measured without the word-break flag or a bounding width, so it
            // describes the text on one line.
            Size stringSize = TextRenderer.MeasureText(s, f);

            TextRenderer.DrawText(e.Graphics, s, f,
                new System.Drawing.Point(x, y),
                c, flags);

            return stringSize;
        }
    }
}

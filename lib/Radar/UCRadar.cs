/*
 * Draws a polar radar display in a WinForms control: range rings labelled in MaxDetectionRange
 * units, a scan line at the last azimuth given, and each target as a dot, optionally with its
 * trail. UpdateGraph copies the caller's targets, stores the azimuth, appends each target to the
 * trail at the same index, then invalidates so OnPaint redraws from that state. ClearTargets
 * empties both lists. The two ToPoint overloads turn a target into a screen point: distance is
 * scaled against MaxDetectionRange, and the angle is measured clockwise from straight up.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;

namespace Radar
{
    /// <summary>
    /// 雷达目标：距离、方位（度，正北为0，顺时针）
    /// </summary>
    public class RadarTarget
    {
        public double Distance { get; set; }
        public double Degree { get; set; }
    }

    /// <summary>
    /// 雷达扫描显示：距离圈、扫描线、目标及其航迹
    /// </summary>
    public class UCRadar : UserControl
    {
        private const int RingCount = 4;
        /// <summary>
        /// Maximum points kept per trail; once it is exceeded, the oldest point drops off the
        /// front.
        /// </summary>
        private const int MaxTrackPoints = 600;

        /// <summary>
        /// Replaced with a new list on each update, so later changes to the caller's list do not
        /// change what is drawn.
        /// </summary>
        private List<RadarTarget> targets = new List<RadarTarget>();
        /// <summary>
        /// Trails are matched to targets only by list position: trail i grows with whatever target
        /// is at index i in each update. Trails for indexes no longer present are kept and still
        /// drawn.
        /// </summary>
        private readonly List<List<RadarTarget>> tracks = new List<List<RadarTarget>>();
        private float scanAz;

        public Color CustomLineColor { get; set; } = Color.Lime;
        public Color CustomFontColor { get; set; } = Color.Lime;
        /// <summary>
        /// Distance shown on the outer ring. Targets farther than this are placed outside the outer
        /// ring.
        /// </summary>
        public double MaxDetectionRange { get; set; } = 10000;

        /// <summary>
        /// 是否绘制目标航迹
        /// </summary>
        public bool CustomIsDrawGenZong { get; set; }

        public UCRadar()
        {
            // Avoids flicker, since every update repaints the whole control.
            DoubleBuffered = true;
            BackColor = Color.Black;
        }

        public void ClearTargets()
        {
            targets.Clear();
            tracks.Clear();
            Invalidate();
        }

        public void UpdateGraph(List<RadarTarget> radarTargets, float scanAz)
        {
            targets = new List<RadarTarget>(radarTargets);
            this.scanAz = scanAz;
            for (int i = 0; i < targets.Count; i++)
            {
                if (tracks.Count <= i)
                {
                    tracks.Add(new List<RadarTarget>());
                }
                tracks[i].Add(targets[i]);
                // After 601 updates with the same number of targets, each trail holds only the
                // latest 600 points.
                if (tracks[i].Count > MaxTrackPoints)
                {
                    tracks[i].RemoveAt(0);
                }
            }
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            // Leaves a 20-pixel margin; for example, a 300×200 control gives 200 / 2 − 20 = 80.
            float radius = Math.Min(Width, Height) / 2f - 20;
            // When the shorter side is 40 pixels or less, only the background is painted.
            if (radius <= 0)
            {
                return;
            }

            Graphics g = e.Graphics;
            g.SmoothingMode = SmoothingMode.AntiAlias;
            PointF center = new PointF(Width / 2f, Height / 2f);
            using (Pen pen = new Pen(CustomLineColor))
            using (Brush fontBrush = new SolidBrush(CustomFontColor))
            {
                //距离圈
                for (int i = 1; i <= RingCount; i++)
                {
                    // With 4 rings and radius 80, rings are drawn at 20, 40, 60 and 80 px and
                    // labelled 2500, 5000, 7500 and 10000 for the default range.
                    float r = radius * i / RingCount;
                    g.DrawEllipse(pen, center.X - r, center.Y - r, 2 * r, 2 * r);
                    g.DrawString((MaxDetectionRange * i / RingCount).ToString("0"), Font, fontBrush, center.X + 2, center.Y - r);
                }

                //扫描线
                g.DrawLine(pen, center, ToPoint(center, radius, scanAz));

                //航迹
                if (CustomIsDrawGenZong)
                {
                    // DrawLines needs at least two points, so single-point trails are skipped.
                    foreach (List<RadarTarget> track in tracks.Where(t => t.Count > 1))
                    {
                        g.DrawLines(pen, track.Select(t => ToPoint(center, radius, t)).ToArray());
                    }
                }

                //目标
                foreach (RadarTarget target in targets)
                {
                    PointF p = ToPoint(center, radius, target);
                    // A 6-pixel dot centred on the target, filled with the font colour rather than
                    // the line colour.
                    g.FillEllipse(fontBrush, p.X - 3, p.Y - 3, 6, 6);
                }
            }
        }

        private PointF ToPoint(PointF center, float radius, RadarTarget target)
        {
            // A distance of 5000 with range 10000 and radius 80 lands 40 px from the centre.
            return ToPoint(center, (float)(radius * target.Distance / MaxDetectionRange), target.Degree);
        }

        private static PointF ToPoint(PointF center, float r, double degree)
        {
            double rad = degree * Math.PI / 180;
            // Sine for x and minus cosine for y put 0° straight up and 90° to the right, because
            // screen y grows downward; 90° at r = 40 gives (cx + 40, cy).
            return new PointF(center.X + (float)(r * Math.Sin(rad)), center.Y - (float)(r * Math.Cos(rad)));
        }
    }
}

namespace ImageToLEGO
{
    using System;
    using System.Collections.Generic;
    using System.IO;

    /// <summary>
    /// Parameters of a run, from LEGOStore. Mode is the index of its name in LegoBuilder.Modes.
    /// </summary>
    public struct _LEGOParametes
    {
        public int Mode;
        public float Alpha;
        public float Wc;
        public float Ws;
        public float Wp;
        public float Wo;
        public float Wd;
    }

    /// <summary>
    /// Num[L] counts the bricks of length L, and Num[20] all bricks, of the last run.
    /// </summary>
    public unsafe struct _LEGOStatistics
    {
        public fixed int Num[21];
    }

    /// <summary>
    /// Turns pixel art into a wall of 1xN bricks: colour transform (colorImg), add/modify bricks
    /// (modifiedImg), then segmentation of each row into bricks, written to Lego.ldr.
    /// </summary>
    public unsafe struct LegoBuilder
    {
        public static readonly string[] Modes = { "GraphCut_Lab", "GraphCut_RGB", "Nearest_Lab", "Nearest_RGB" };

        // Opaque LDraw colours that 1xN bricks come in: colour numbers and RGB values.
        private static readonly int[] Codes = { 0, 1, 2, 4, 14, 15, 19, 25, 70, 71, 72, 10, 73, 320, 288, 272 };
        private static readonly int[] Rgb = { 0x1B2A34, 0x1E5AA8, 0x00852B, 0xB40000, 0xFAC80A, 0xF4F4F4, 0xD7BA8C, 0xD67923,
                                              0x5F3109, 0x969696, 0x646464, 0x58AB41, 0x7396C8, 0x720012, 0x184632, 0x19325A };

        // LDraw part of a 1xN brick, by N.
        private static readonly int[] Parts = { 0, 3005, 3004, 3622, 3010, 0, 3009, 0, 3008 };
        private static readonly int[] Lengths = { 1, 2, 3, 4, 6, 8 };

        public _IplImage* colorImg;
        public _IplImage* modifiedImg;

        /// <summary>
        /// Runs the three steps on a 3-channel BGR image and its 1-channel mask (0: no cell).
        /// </summary>
        public void Build(_IplImage* image, _IplImage* mask, _LEGOParametes* para, _LEGOStatistics* stat)
        {
            int w = image->width, h = image->height;
            bool lab = para->Mode % 2 == 0;
            double[][] palette = new double[Rgb.Length][];
            for (int k = 0; k < Rgb.Length; k++)
                palette[k] = Feature(Rgb[k] >> 16, (Rgb[k] >> 8) & 255, Rgb[k] & 255, lab);

            // Each cell's colour as a point whose distances are d, and its label: a palette index, -1 for no cell.
            double[][] pixels = new double[w * h][];
            int[] labels = new int[w * h];
            for (int y = 0; y < h; y++)
            {
                for (int x = 0; x < w; x++)
                {
                    byte* bgr = (byte*)image->imageData + y * image->widthStep + 3 * x;
                    int p = y * w + x;
                    pixels[p] = Feature(bgr[2], bgr[1], bgr[0], lab);
                    labels[p] = ((byte*)mask->imageData)[y * mask->widthStep + x] == 0 ? -1 : Nearest(pixels[p], palette);
                }
            }
            if (para->Mode < 2)
                GraphCut(labels, pixels, palette, w, h, para->Alpha);
            this.colorImg = ToImage(labels, w, h);

            Replace(labels, palette, w, h, para->Wp, para->Ws);
            AddBricks(labels, w, h, para->Wc, para->Wd);
            this.modifiedImg = ToImage(labels, w, h);

            File.WriteAllLines("Lego.ldr", Segment(labels, w, h, para->Wo, para->Wd, stat));
        }

        /// <summary>
        /// A colour as a point in CIE L*a*b* divided by 100, or in RGB divided by 255.
        /// </summary>
        private static double[] Feature(int r, int g, int b, bool lab)
        {
            if (!lab)
                return new[] { r / 255.0, g / 255.0, b / 255.0 };
            double lr = Linear(r), lg = Linear(g), lb = Linear(b);
            double fx = Cube((0.4124 * lr + 0.3576 * lg + 0.1805 * lb) / 0.95047);
            double fy = Cube(0.2126 * lr + 0.7152 * lg + 0.0722 * lb);
            double fz = Cube((0.0193 * lr + 0.1192 * lg + 0.9505 * lb) / 1.08883);
            return new[] { (116 * fy - 16) / 100, 5 * (fx - fy), 2 * (fy - fz) };
        }

        private static double Linear(int v)
        {
            double c = v / 255.0;
            return c <= 0.04045 ? c / 12.92 : Math.Pow((c + 0.055) / 1.055, 2.4);
        }

        private static double Cube(double t)
        {
            return t > 0.008856 ? Math.Pow(t, 1 / 3.0) : 7.787 * t + 16 / 116.0;
        }

        private static double Distance(double[] a, double[] b)
        {
            double sum = 0;
            for (int i = 0; i < a.Length; i++)
                sum += (a[i] - b[i]) * (a[i] - b[i]);
            return Math.Sqrt(sum);
        }

        private static int Nearest(double[] colour, double[][] palette)
        {
            int best = 0;
            double nearest = Distance(colour, palette[0]);
            for (int k = 1; k < palette.Length; k++)
            {
                double distance = Distance(colour, palette[k]);
                if (distance < nearest)
                {
                    best = k;
                    nearest = distance;
                }
            }
            return best;
        }

        /// <summary>
        /// Lowers E = sum of d(I_p, L_p) + alpha x sum over 4-neighbours in the mask of w_pq x [L_p != L_q],
        /// w_pq = max(0, 1 - d(I_p, I_q)), by alpha-expansion moves until a sweep no longer lowers it.
        /// </summary>
        private static void GraphCut(int[] labels, double[][] pixels, double[][] palette, int w, int h, double alpha)
        {
            List<int> pairs = new List<int>();
            List<double> weights = new List<double>();
            for (int p = 0; p < w * h; p++)
            {
                foreach (int q in new[] { p % w < w - 1 ? p + 1 : -1, p + w < w * h ? p + w : -1 })
                {
                    if (q >= 0 && labels[p] >= 0 && labels[q] >= 0)
                    {
                        pairs.Add(p);
                        pairs.Add(q);
                        weights.Add(alpha * Math.Max(0, 1 - Distance(pixels[p], pixels[q])));
                    }
                }
            }

            double energy = Energy(labels, pixels, palette, pairs, weights);
            bool lowered = true;
            while (lowered)
            {
                lowered = false;
                for (int a = 0; a < palette.Length; a++)
                {
                    int[] moved = Expand(labels, pixels, palette, pairs, weights, a);
                    double movedEnergy = Energy(moved, pixels, palette, pairs, weights);
                    if (movedEnergy < energy - 1e-9)
                    {
                        Array.Copy(moved, labels, labels.Length);
                        energy = movedEnergy;
                        lowered = true;
                    }
                }
            }
        }

        private static double Energy(int[] labels, double[][] pixels, double[][] palette, List<int> pairs, List<double> weights)
        {
            double energy = 0;
            for (int p = 0; p < labels.Length; p++)
                if (labels[p] >= 0)
                    energy += Distance(pixels[p], palette[labels[p]]);
            for (int i = 0; i < weights.Count; i++)
                if (labels[pairs[2 * i]] != labels[pairs[2 * i + 1]])
                    energy += weights[i];
            return energy;
        }

        /// <summary>
        /// The best move that lets any cell take label a, by one minimum cut: a cell left on the
        /// source side keeps its label, one on the sink side takes a.
        /// </summary>
        private static int[] Expand(int[] labels, double[][] pixels, double[][] palette, List<int> pairs, List<double> weights, int a)
        {
            int n = labels.Length, source = n, sink = n + 1;
            Graph graph = new Graph(n + 2);
            double[] unary = new double[n];
            for (int p = 0; p < n; p++)
                if (labels[p] >= 0)
                    unary[p] = Distance(pixels[p], palette[a]) - Distance(pixels[p], palette[labels[p]]);
            for (int i = 0; i < weights.Count; i++)
            {
                int p = pairs[2 * i], q = pairs[2 * i + 1];
                double keep = labels[p] != labels[q] ? weights[i] : 0;
                double pKeeps = labels[p] != a ? weights[i] : 0;
                double qKeeps = labels[q] != a ? weights[i] : 0;
                unary[p] += qKeeps - keep;
                unary[q] -= qKeeps;
                graph.AddEdge(p, q, Math.Max(0, pKeeps + qKeeps - keep));
            }
            for (int p = 0; p < n; p++)
            {
                if (unary[p] > 0)
                    graph.AddEdge(source, p, unary[p]);
                else if (unary[p] < 0)
                    graph.AddEdge(p, sink, -unary[p]);
            }
            graph.MaxFlow(source, sink);
            bool[] sourceSide = graph.Reachable(source);
            int[] moved = new int[n];
            for (int p = 0; p < n; p++)
                moved[p] = labels[p] >= 0 && !sourceSide[p] ? a : labels[p];
            return moved;
        }

        /// <summary>
        /// A cell between two cells of one other colour c can only be a 1x1 brick: it takes c when Wp x d &lt; Ws.
        /// </summary>
        private static void Replace(int[] labels, double[][] palette, int w, int h, float Wp, float Ws)
        {
            for (int y = 0; y < h; y++)
            {
                for (int x = 1; x < w - 1; x++)
                {
                    int p = y * w + x, c = labels[p - 1];
                    if (labels[p] >= 0 && c >= 0 && c == labels[p + 1] && c != labels[p] && Wp * Distance(palette[labels[p]], palette[c]) < Ws)
                        labels[p] = c;
                }
            }
        }

        /// <summary>
        /// Joins the parts of the wall: the smallest part not given up gets the shortest path of empty
        /// cells to a cell above or below another part, filled with its colour, when Wc x length &lt; Wd.
        /// </summary>
        private static void AddBricks(int[] labels, int w, int h, float Wc, float Wd)
        {
            bool[] givenUp = new bool[w * h];
            while (true)
            {
                int count;
                int[] part = FindParts(labels, w, h, out count);
                int[] size = new int[count];
                bool[] open = new bool[count];
                for (int p = 0; p < part.Length; p++)
                {
                    if (part[p] >= 0)
                    {
                        size[part[p]]++;
                        open[part[p]] |= !givenUp[p];
                    }
                }
                int smallest = -1;
                for (int i = 0; i < count; i++)
                    if (open[i] && (smallest < 0 || size[i] < size[smallest]))
                        smallest = i;
                if (count < 2 || smallest < 0)
                    return;

                int colour;
                List<int> path = ShortestPath(labels, part, smallest, w, h, out colour);
                if (path != null && Wc * path.Count < Wd)
                {
                    foreach (int p in path)
                        labels[p] = colour;
                }
                else
                {
                    for (int p = 0; p < part.Length; p++)
                        if (part[p] == smallest)
                            givenUp[p] = true;
                }
            }
        }

        /// <summary>
        /// Numbers the parts: cells are joined when they are vertical neighbours, or horizontal neighbours of one colour.
        /// </summary>
        private static int[] FindParts(int[] labels, int w, int h, out int count)
        {
            int[] part = new int[w * h];
            for (int p = 0; p < part.Length; p++)
                part[p] = -1;
            count = 0;
            for (int first = 0; first < part.Length; first++)
            {
                if (labels[first] < 0 || part[first] >= 0)
                    continue;
                Stack<int> todo = new Stack<int>();
                todo.Push(first);
                part[first] = count;
                while (todo.Count > 0)
                {
                    int p = todo.Pop();
                    foreach (int q in Neighbours(p, w, h))
                    {
                        bool joined = q / w != p / w || labels[q] == labels[p];
                        if (labels[q] >= 0 && part[q] < 0 && joined)
                        {
                            part[q] = count;
                            todo.Push(q);
                        }
                    }
                }
                count++;
            }
            return part;
        }

        private static IEnumerable<int> Neighbours(int p, int w, int h)
        {
            if (p % w > 0) yield return p - 1;
            if (p % w < w - 1) yield return p + 1;
            if (p >= w) yield return p - w;
            if (p + w < w * h) yield return p + w;
        }

        /// <summary>
        /// The shortest path of empty cells from one beside part `from` to one directly above or below
        /// another part, or null; colour is that of the part's cell beside the path's first cell.
        /// </summary>
        private static List<int> ShortestPath(int[] labels, int[] part, int from, int w, int h, out int colour)
        {
            int[] previous = new int[w * h];
            int[] beside = new int[w * h];
            bool[] seen = new bool[w * h];
            Queue<int> queue = new Queue<int>();
            for (int p = 0; p < part.Length; p++)
            {
                if (part[p] != from)
                    continue;
                foreach (int q in Neighbours(p, w, h))
                {
                    if (labels[q] < 0 && !seen[q])
                    {
                        seen[q] = true;
                        previous[q] = -1;
                        beside[q] = p;
                        queue.Enqueue(q);
                    }
                }
            }
            while (queue.Count > 0)
            {
                int p = queue.Dequeue();
                foreach (int q in Neighbours(p, w, h))
                {
                    if (q % w == p % w && part[q] >= 0 && part[q] != from)
                    {
                        List<int> path = new List<int>();
                        for (int cell = p; cell >= 0; cell = previous[cell])
                            path.Add(cell);
                        colour = labels[beside[path[path.Count - 1]]];
                        return path;
                    }
                }
                foreach (int q in Neighbours(p, w, h))
                {
                    if (labels[q] < 0 && !seen[q])
                    {
                        seen[q] = true;
                        previous[q] = p;
                        queue.Enqueue(q);
                    }
                }
            }
            colour = -1;
            return null;
        }

        /// <summary>
        /// Splits each row's runs of one colour, from the lowest filled row up, into bricks of 1, 2, 3,
        /// 4, 6 or 8 to the least sum of 1 + Wo x e + Wd x g, and returns the lines of Lego.ldr.
        /// e: the brick's ends on a joint of the row below; g: 1 when nothing is directly above or below.
        /// </summary>
        private static List<string> Segment(int[] labels, int w, int h, float Wo, float Wd, _LEGOStatistics* stat)
        {
            for (int i = 0; i < 21; i++)
                stat->Num[i] = 0;
            List<string> lines = new List<string> { "0 Pixel2Brick" };
            int[] brick = new int[w * h];
            int ground = -1;
            for (int p = 0; p < w * h; p++)
                if (labels[p] >= 0)
                    ground = p / w;

            for (int y = ground; y >= 0; y--)
            {
                Func<int, int, double> cost = (start, length) =>
                {
                    if (y == ground)
                        return 1;
                    int e = 0;
                    bool held = false;
                    foreach (int end in new[] { start, start + length })
                        if (end > 0 && end < w && labels[(y + 1) * w + end - 1] >= 0 && labels[(y + 1) * w + end] >= 0 && brick[(y + 1) * w + end - 1] != brick[(y + 1) * w + end])
                            e++;
                    for (int x = start; x < start + length; x++)
                        held |= labels[(y + 1) * w + x] >= 0 || (y > 0 && labels[(y - 1) * w + x] >= 0);
                    return 1 + Wo * e + (held ? 0 : Wd);
                };

                for (int x = 0; x < w;)
                {
                    int colour = labels[y * w + x], end = x;
                    while (end < w && labels[y * w + end] == colour)
                        end++;
                    if (colour < 0)
                    {
                        x = end;
                        continue;
                    }

                    // best[i]: least cost of the run's first i cells; last[i]: length of its last brick.
                    double[] best = new double[end - x + 1];
                    int[] last = new int[end - x + 1];
                    for (int i = 1; i <= end - x; i++)
                    {
                        best[i] = double.MaxValue;
                        foreach (int length in Lengths)
                        {
                            double total = length <= i ? best[i - length] + cost(x + i - length, length) : double.MaxValue;
                            if (total < best[i])
                            {
                                best[i] = total;
                                last[i] = length;
                            }
                        }
                    }
                    for (int i = end - x; i > 0; i -= last[i])
                    {
                        int start = x + i - last[i];
                        for (int c = start; c < x + i; c++)
                            brick[y * w + c] = y * w + start;
                        stat->Num[last[i]]++;
                        stat->Num[20]++;
                        lines.Add(string.Format("1 {0} {1} {2} 0 1 0 0 0 1 0 0 0 1 {3}.dat", Codes[colour], (2 * start + last[i]) * 10, y * 24, Parts[last[i]]));
                    }
                    x = end;
                }
            }
            return lines;
        }

        /// <summary>
        /// A 3-channel image of each cell's palette colour, (200, 200, 200) where there is no cell.
        /// </summary>
        private static _IplImage* ToImage(int[] labels, int w, int h)
        {
            CvSize size;
            size.width = w;
            size.height = h;
            _IplImage* image = OpenCV.cvCreateImage(size, 8, 3);
            for (int p = 0; p < w * h; p++)
            {
                int rgb = labels[p] < 0 ? 0xC8C8C8 : Rgb[labels[p]];
                byte* bgr = (byte*)image->imageData + (p / w) * image->widthStep + 3 * (p % w);
                bgr[0] = (byte)rgb;
                bgr[1] = (byte)(rgb >> 8);
                bgr[2] = (byte)(rgb >> 16);
            }
            return image;
        }

        /// <summary>
        /// A flow network, solved by Dinic's algorithm.
        /// </summary>
        private sealed class Graph
        {
            private readonly List<int> to = new List<int>();
            private readonly List<int> next = new List<int>();
            private readonly List<double> capacity = new List<double>();
            private readonly int[] head;
            private int[] level;
            private int[] current;

            public Graph(int nodes)
            {
                this.head = new int[nodes];
                for (int i = 0; i < nodes; i++)
                    this.head[i] = -1;
            }

            public void AddEdge(int from, int to, double capacity)
            {
                this.Add(from, to, capacity);
                this.Add(to, from, 0);
            }

            public void MaxFlow(int source, int sink)
            {
                while (this.Levels(source)[sink] >= 0)
                {
                    this.current = (int[])this.head.Clone();
                    while (this.Push(source, sink, double.MaxValue) > 1e-12)
                    {
                    }
                }
            }

            /// <summary>The nodes that the residual network reaches from source.</summary>
            public bool[] Reachable(int source)
            {
                int[] levels = this.Levels(source);
                return Array.ConvertAll(levels, l => l >= 0);
            }

            private void Add(int from, int to, double capacity)
            {
                this.to.Add(to);
                this.capacity.Add(capacity);
                this.next.Add(this.head[from]);
                this.head[from] = this.to.Count - 1;
            }

            private int[] Levels(int source)
            {
                this.level = new int[this.head.Length];
                for (int i = 0; i < this.level.Length; i++)
                    this.level[i] = -1;
                this.level[source] = 0;
                Queue<int> queue = new Queue<int>();
                queue.Enqueue(source);
                while (queue.Count > 0)
                {
                    int u = queue.Dequeue();
                    for (int e = this.head[u]; e >= 0; e = this.next[e])
                    {
                        if (this.capacity[e] > 1e-12 && this.level[this.to[e]] < 0)
                        {
                            this.level[this.to[e]] = this.level[u] + 1;
                            queue.Enqueue(this.to[e]);
                        }
                    }
                }
                return this.level;
            }

            private double Push(int u, int sink, double flow)
            {
                if (u == sink)
                    return flow;
                for (; this.current[u] >= 0; this.current[u] = this.next[this.current[u]])
                {
                    int e = this.current[u], v = this.to[e];
                    if (this.capacity[e] > 1e-12 && this.level[v] == this.level[u] + 1)
                    {
                        double pushed = this.Push(v, sink, Math.Min(flow, this.capacity[e]));
                        if (pushed > 1e-12)
                        {
                            this.capacity[e] -= pushed;
                            this.capacity[e ^ 1] += pushed;
                            return pushed;
                        }
                    }
                }
                return 0;
            }
        }
    }
}

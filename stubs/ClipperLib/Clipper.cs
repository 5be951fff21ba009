// Stands in for Clipper 6 (ClipperLib): the names the game calls, handing on to the Clipper2 package.
using System.Collections.Generic;
using Clipper2Lib;

namespace ClipperLib
{
    public struct IntPoint
    {
        public long X;
        public long Y;

        public IntPoint(long x, long y) { X = x; Y = y; }

        public static bool operator ==(IntPoint a, IntPoint b) { return a.X == b.X && a.Y == b.Y; }
        public static bool operator !=(IntPoint a, IntPoint b) { return !(a == b); }
        public override bool Equals(object obj) { return obj is IntPoint p && p == this; }
        public override int GetHashCode() { return X.GetHashCode() ^ (Y.GetHashCode() << 1); }
    }

    public enum PolyType { ptSubject, ptClip }

    public enum ClipType { ctDifference = 2 }

    public enum PolyFillType { pftEvenOdd }

    public class Clipper
    {
        readonly Clipper64 clipper = new Clipper64();

        public void Clear() { clipper.Clear(); }

        public bool AddPath(List<IntPoint> pg, PolyType polyType, bool Closed)
        {
            if (pg == null || pg.Count < (Closed ? 3 : 2)) return false;
            Path64 path = new Path64(pg.Count);
            foreach (IntPoint p in pg) path.Add(new Point64(p.X, p.Y));
            // An open path tagged ptClip is added as a subject here; Clipper 6 throws instead.
            if (!Closed) clipper.AddOpenSubject(path);
            else if (polyType == PolyType.ptClip) clipper.AddClip(path);
            else clipper.AddSubject(path);
            return true;
        }

        public bool AddPaths(List<List<IntPoint>> ppg, PolyType polyType, bool closed)
        {
            bool result = false;
            foreach (List<IntPoint> pg in ppg)
                if (AddPath(pg, polyType, closed)) result = true;
            return result;
        }

        public bool Execute(ClipType clipType, List<List<IntPoint>> solution,
            PolyFillType subjFillType = PolyFillType.pftEvenOdd, PolyFillType clipFillType = PolyFillType.pftEvenOdd)
        {
            Paths64 closed = new Paths64();
            // clipFillType is ignored, unlike Clipper 6. If open paths were added, Clipper 6 would
            // throw here without a PolyTree.
            bool ok = clipper.Execute((Clipper2Lib.ClipType)((int)clipType + 1), (FillRule)(int)subjFillType, closed);
            solution.Clear();
            foreach (Path64 path in closed)
            {
                List<IntPoint> pg = new List<IntPoint>(path.Count);
                foreach (Point64 p in path) pg.Add(new IntPoint(p.X, p.Y));
                solution.Add(pg);
            }
            return ok;
        }
    }
}

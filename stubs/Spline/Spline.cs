// Stand-in for the Spline asset's Spline component: a curve through control nodes.
// The curve is a uniform Catmull-Rom spline through the nodes in order (the first and last node are
// extended by mirroring their neighbour). The parameter runs from 0 at the first node to 1 at the
// last, spread evenly over the length of the curve. The nodes are Nodes (world positions, set by the
// host) or, while that list is empty, the world positions of this object's children in order.
using System;
using System.Collections.Generic;
using UnityEngine;

public class Spline : MonoBehaviour
{
    /// <summary>Host-facing: the control nodes in world space. Empty means: use the children.</summary>
    public List<Vector3> Nodes = new List<Vector3>();

    private const int SamplesPerSegment = 32;

    public Vector3 GetPositionOnSpline(float param)
    {
        Curve curve = new Curve(CollectNodes());
        return curve.Position(param);
    }

    /// <summary>
    /// The rotation whose forward axis follows the curve at param, with world up as its up
    /// (Quaternion.LookRotation of the tangent).
    /// </summary>
    public Quaternion GetOrientationOnSpline(float param)
    {
        Curve curve = new Curve(CollectNodes());
        return Quaternion.LookRotation(curve.Tangent(param), new Vector3(0f, 1f, 0f));
    }

    /// <summary>
    /// The param between start and end whose point lies nearest to point. The range is sampled
    /// every step; then, iterations times, the step is divided by ten and the range narrowed to one
    /// old step on each side of the best param so far.
    /// </summary>
    public float GetClosestPointParam(Vector3 point, int iterations, float start, float end, float step)
    {
        if (step <= 0f)
        {
            throw new ArgumentException("step must be positive", "step");
        }
        Curve curve = new Curve(CollectNodes());
        float low = Math.Min(start, end);
        float high = Math.Max(start, end);
        float best = low;
        float bestDistance = float.MaxValue;
        for (int pass = 0; pass <= iterations; pass++)
        {
            int count = (int)Math.Ceiling((high - low) / step);
            for (int i = 0; i <= count; i++)
            {
                float param = Math.Min(low + i * step, high);
                float distance = (curve.Position(param) - point).magnitude;
                if (distance < bestDistance)
                {
                    bestDistance = distance;
                    best = param;
                }
            }
            low = Math.Max(Math.Min(start, end), best - step);
            high = Math.Min(Math.Max(start, end), best + step);
            step = step / 10f;
        }
        return best;
    }

    private List<Vector3> CollectNodes()
    {
        List<Vector3> nodes = new List<Vector3>();
        if (Nodes != null && Nodes.Count > 0)
        {
            nodes.AddRange(Nodes);
        }
        else
        {
            for (int i = 0; i < transform.childCount; i++)
            {
                nodes.Add(transform.GetChild(i).position);
            }
        }
        if (nodes.Count == 0)
        {
            throw new InvalidOperationException("Spline '" + name + "' has no nodes: set Nodes or add child transforms.");
        }
        return nodes;
    }

    /// <summary>The curve through a fixed set of nodes, with a table of its length.</summary>
    private class Curve
    {
        private readonly List<Vector3> _nodes;
        // _lengths[k] is the length of the curve from the start to sample k; sample k lies at
        // segment k / SamplesPerSegment, local t (k % SamplesPerSegment) / SamplesPerSegment.
        private readonly float[] _lengths;

        public Curve(List<Vector3> nodes)
        {
            _nodes = nodes;
            int segments = Math.Max(nodes.Count - 1, 0);
            _lengths = new float[segments * SamplesPerSegment + 1];
            Vector3 previous = nodes[0];
            for (int k = 1; k < _lengths.Length; k++)
            {
                Vector3 current = SegmentPoint((k - 1) / SamplesPerSegment, (float)(((k - 1) % SamplesPerSegment) + 1) / SamplesPerSegment);
                _lengths[k] = _lengths[k - 1] + (current - previous).magnitude;
                previous = current;
            }
        }

        public Vector3 Position(float param)
        {
            if (_nodes.Count == 1)
            {
                return _nodes[0];
            }
            int segment;
            float t;
            Locate(param, out segment, out t);
            return SegmentPoint(segment, t);
        }

        public Vector3 Tangent(float param)
        {
            if (_nodes.Count == 1)
            {
                return Vector3.zero;
            }
            int segment;
            float t;
            Locate(param, out segment, out t);
            Vector3 p0, p1, p2, p3;
            Controls(segment, out p0, out p1, out p2, out p3);
            float t2 = t * t;
            return 0.5f * ((p2 - p0)
                + 2f * t * (2f * p0 - 5f * p1 + 4f * p2 - p3)
                + 3f * t2 * (3f * p1 - p0 - 3f * p2 + p3));
        }

        // Turns a 0..1 share of the length into a segment and its local t.
        private void Locate(float param, out int segment, out float t)
        {
            int segments = _nodes.Count - 1;
            float total = _lengths[_lengths.Length - 1];
            if (param <= 0f || total <= 0f)
            {
                segment = 0;
                t = 0f;
                return;
            }
            if (param >= 1f)
            {
                segment = segments - 1;
                t = 1f;
                return;
            }
            float target = param * total;
            int k = Array.BinarySearch(_lengths, target);
            if (k < 0)
            {
                k = ~k - 1;
            }
            k = Math.Min(k, _lengths.Length - 2);
            float piece = _lengths[k + 1] - _lengths[k];
            float within = piece > 0f ? (target - _lengths[k]) / piece : 0f;
            float sample = k + within;
            segment = Math.Min((int)(sample / SamplesPerSegment), segments - 1);
            t = (sample - segment * SamplesPerSegment) / SamplesPerSegment;
        }

        private Vector3 SegmentPoint(int segment, float t)
        {
            Vector3 p0, p1, p2, p3;
            Controls(segment, out p0, out p1, out p2, out p3);
            float t2 = t * t;
            float t3 = t2 * t;
            return 0.5f * (2f * p1
                + (p2 - p0) * t
                + (2f * p0 - 5f * p1 + 4f * p2 - p3) * t2
                + (3f * p1 - p0 - 3f * p2 + p3) * t3);
        }

        private void Controls(int segment, out Vector3 p0, out Vector3 p1, out Vector3 p2, out Vector3 p3)
        {
            int last = _nodes.Count - 1;
            p1 = _nodes[segment];
            p2 = _nodes[segment + 1];
            p0 = segment > 0 ? _nodes[segment - 1] : 2f * p1 - p2;
            p3 = segment + 2 <= last ? _nodes[segment + 2] : 2f * p2 - p1;
        }
    }
}

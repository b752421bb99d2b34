/*
 * Records a bike run as a list of timed pose samples and rebuilds the pose at any time by
 * interpolating between neighbouring samples. StageRecord owns the sample list, and AddSample
 * appends in call order; GetSample assumes that order is ascending in t. Each BikeSample holds a
 * time plus three groups of x/y/z values, and the z values are blended as angles. ToString turns a
 * record into one text line made of the bike id, the total and every sample.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Text;

[Serializable]
public class StageRecord
{
    public int stageId;  //关卡ID
    public int bikeId;  //自行车ID
    public float total;  //总时间
    public List<BikeSample> samples;   //时间采样
    public bool isFinished;

    [NonSerialized]
    private BikeSample last;

    public StageRecord()
    {
        this.bikeId = 0;
        this.total = 0;
        this.samples = new List<BikeSample>();
    }

    public void AddSample(BikeSample sample)
    {
        this.samples.Add(sample);
        this.last = sample;
    }

    /// <summary>
    /// Returns null when there are no samples, the first sample for t ≤ 0, and the last sample when
    /// t is at or past the final sample time. Otherwise it finds the pair with samples[i].t ≤ t
    /// &lt; samples[i+1].t and interpolates between them. For example, times 1 and 3 with x values
    /// 0 and 10 give, at t = 2, a fraction of 0.5 and x = 5.
    /// </summary>
    public BikeSample GetSample(float t)
    {
        if (samples.Count == 0)
        {
            return null;
        }
        if (t <= 0)
        {
            return samples[0];
        }
        for (int i = 0, lastIndex = samples.Count - 1; i < lastIndex; i++)
        {
            // Two neighbouring samples with equal t never pass this test, so duration is never
            // zero below.
            if (t >= samples[i].t && t < samples[i + 1].t)
            {
                float dt = t - samples[i].t;
                float duration = samples[i + 1].t - samples[i].t;
                // z, z1 and z2 use LerpAngle, so they blend the short way round in degrees: 350
                // and 10 at fraction 0.5 give 360, not 180. The result's t is the requested time,
                // not a stored one.
                return new BikeSample()
                {
                    x = Mathf.Lerp(samples[i].x, samples[i + 1].x, dt / duration),
                    y = Mathf.Lerp(samples[i].y, samples[i + 1].y, dt / duration),
                    z = Mathf.LerpAngle(samples[i].z, samples[i + 1].z, dt / duration),
                    x1 = Mathf.Lerp(samples[i].x1, samples[i + 1].x1, dt / duration),
                    y1 = Mathf.Lerp(samples[i].y1, samples[i + 1].y1, dt / duration),
                    z1 = Mathf.LerpAngle(samples[i].z1, samples[i + 1].z1, dt / duration),
                    x2 = Mathf.Lerp(samples[i].x2, samples[i + 1].x2, dt / duration),
                    y2 = Mathf.Lerp(samples[i].y2, samples[i + 1].y2, dt / duration),
                    z2 = Mathf.LerpAngle(samples[i].z2, samples[i + 1].z2, dt / duration),
                    t = t
                };
            }
        }
        return samples[samples.Count - 1];
    }

    /// <summary>
    /// Produces bikeId#total# followed by each sample with a ';' after it, so the text ends with
    /// ';'. stageId and isFinished are not written.
    /// </summary>
    public override string ToString()
    {
        StringBuilder sb = new StringBuilder();
        sb.Append(bikeId).Append('#');
        sb.Append(total).Append('#');
        for (int i = 0, len = samples.Count; i < len; i++)
        {
            sb.Append(samples[i].ToString()).Append(';');
        }
        return sb.ToString();
    }
}

[Serializable]
public class BikeSample
{
    public float t;
    public float x;
    public float y;
    public float z;
    public float x1;
    public float y1;
    public float z1;
    public float x2;
    public float y2;
    public float z2;

    public override string ToString()
    {
        // Fields are comma-joined in the order t, x, y, z, x1, y1, z1, x2, y2, z2.
        return string.Join(",", t, x, y, z, x1, y1, z1, x2, y2, z2);
    }
}

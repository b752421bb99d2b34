/*
 * Turns one StageRecord into a ghost bike. Init spawns the prefab listed for the record's bikeId
 * under a parent, makes its collider a trigger and hides it. Play then poses the body and both
 * wheels from the record's sample at a given time, and sets transparency depending on whether a
 * reference bike is passed.
 */
using UnityEngine;

public class RecordPlayer
{
    BikeController shadow;
    StageRecord record;
    public Transform shadowTFM { get; private set; }
    public float TotalTime { get { return record.total; } }

    public void Init(StageRecord stageRecord, Transform parentTFM)
    {
        this.record = stageRecord;
        var row = TableManager.BikeTable.GetRow(record.bikeId);
        var go = GameObject.Instantiate<GameObject>(Resources.Load<GameObject>(string.Format("Prefab/{0}", row.Prefab)));
        go.transform.SetParent(parentTFM);
        go.transform.localPosition = new Vector3(0, 0, -0.1f);
        go.transform.localScale = Vector3.one;
        go.transform.localRotation = Quaternion.identity;
        go.name = "shadow";

        shadow = go.GetComponent<BikeController>();
        shadow.GetComponent<Collider2D>().isTrigger = true;
        this.shadow.SetAlpha(0);
        this.shadowTFM = go.transform;
    }

    public void Play(float t, Transform bikeTFM)
    {
        var sample = record.GetSample(t);
        this.shadow.bodyTFM.position = new Vector3(sample.x, sample.y, 0);
        // Sample z, z1 and z2 are used as Z rotation in degrees for the body, the front wheel and
        // the back wheel.
        this.shadow.bodyTFM.eulerAngles = new Vector3(0, 0, sample.z);
        this.shadow.frontWheelTFM.position = new Vector3(sample.x1, sample.y1, 0);
        this.shadow.frontWheelTFM.eulerAngles = new Vector3(0, 0, sample.z1);
        this.shadow.backWheelTFM.position = new Vector3(sample.x2, sample.y2, 0);
        this.shadow.backWheelTFM.eulerAngles = new Vector3(0, 0, sample.z2);

        if (bikeTFM != null)
        {
            var dis = Vector3.Distance(this.shadow.bodyTFM.position, bikeTFM.position);
            dis = dis > 2 ? 2 : dis;
            dis /= 2f;
            // The distance is capped at 2, halved, and mapped to alpha 0–0.5: 1 unit away gives
            // 0.25, and 3 units gives 0.5.
            this.shadow.SetAlpha(Mathf.Lerp(0, 0.5f, dis));
        }
        else
        {
            this.shadow.SetAlpha(1f);
        }
    }

    /// <summary>
    /// 是否有效
    /// </summary>
    public bool IsValid
    {
        get
        {
            if (record == null)
                return false;
            // A null record or a non-positive total counts as invalid.
            return record.total > 0;
        }
    }
}

/*
 * Picks a color for a value from a sorted list of partitions, using each partition's Value as an
 * index into colors.
 */
using UnityEngine;

public class cColorGradientUI : MonoBehaviour {

    public Partition.PartitionList partitions;
    public Color[] colors;
    public float value;

    public Color color;
    
    // Use this for initialization
    void Start() {
        //降順にしておく(partitionListはHP値でのpartitionsの場合は昇順にしておく)
        if (partitions != null)
        {
            // Sorting in descending order at Start makes the entry one index before a partition
            // the next higher one, which CreateColor relies on.
            partitions.SortDesc();
        }
    }

	// Update is called once per frame
	void Update () {
	}

    public Color CreateColor(float value) {
        if (partitions == null)
        {
            return default(Color);
        }
        // The value is truncated to int before the lookup, so 12.9 searches as 12; a value outside
        // every partition returns default(Color), which is transparent black.
        Partition.Partition currentPartition = partitions.Find((int)value); //どのSE区間に含まれるかを検索
        if (currentPartition == null)
        {
            return default(Color);
        }
        int currentPartitionIndex = partitions.FindIndex((int)value);       //区間数カウント
        Partition.Partition nextPartition = partitions[currentPartitionIndex - 1];     //次（上位）の区間
        if (nextPartition == null)
        {
            nextPartition = currentPartition;
        }

        float lerpValue;
        if (nextPartition.Level == currentPartition.Level)
        {
            lerpValue = 0f;
        }
        else
        {
            lerpValue = 0f;
        }

        // colors needs an entry for every partition Value used; with lerpValue 0, Lerp returns the
        // current partition's color.
        return cColorUtl.Lerp(colors[currentPartition.Value], colors[nextPartition.Value], lerpValue);

    }
}

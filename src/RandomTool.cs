/*
 * Picks n distinct numbers from 1..total in random order, using a partial Fisher–Yates shuffle
 * over an array of candidates. The class inherits from UnityInstanceBase.
 */
using UnityEngine;

public class RandomTool : UnityInstanceBase<RandomTool> {
    protected override void Awake() {
        base.Awake();
    }

    /// <summary>
    /// 得到元素为total的随机序列中顺序的n个数
    /// </summary>
    /// <param name="total">需要得到随机数的上限</param>
    /// <param name="n">得到从total个数据中的顺序的n个数</param>
    /// <returns></returns>
    public int[] GetRandomSequence(int total, int n) {
        int[] candidates = new int[total];
        int[] picks = new int[n];
        for (int i = 0; i < total; i++) {
            candidates[i] = i + 1;
        }

        // Each pick takes a random slot in 0..end, moves the last remaining value into that slot
        // and shrinks end, so no value is drawn twice. For example, with total 3, drawing slot 0
        // returns 1 and leaves {3,2} for the next draw. n must not exceed total, or the index runs
        // outside the array.
        int end = total - 1;
        for (int i = 0; i < n; i++) {
            // The upper bound of the integer Random.Range is exclusive, which is why end + 1 is
            // passed.
            int index = Random.Range(0, end + 1);
            picks[i] = candidates[index];
            candidates[index] = candidates[end];
            end = end - 1;
        }

        return picks;
    }
}

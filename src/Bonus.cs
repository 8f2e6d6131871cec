using UnityEngine;

// 幸运抽奖 the lucky draw wheel
public class Bonus : MonoBehaviour
{
    public int[] prizes = { 50, 100, 200, 500, 1000 };

    public int Draw()
    {
        return prizes[Random.Range(0, prizes.Length)];
    }
}

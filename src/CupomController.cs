/*
 * Shows coupon pieces as icons: toZero hides the first five, otherwise the first CupounPieces
 * icons are turned on, a count that must not exceed the array length.
 */
using UnityEngine;

public class CupomController : MonoBehaviour
{

    [SerializeField]
    GameObject[] cupons;

    public void UpdateCupons(bool toZero = false)
    {
        if (toZero)
        {
            for (int i = 0; i < 5; i++)
            {
                cupons[i].SetActive(false);
            }
        }
        else
        {
            int pieces = DataController.Instance.CupounPieces;
            for (int i = 0; i < pieces; i++)
            {
                cupons[i].SetActive(true);
            }
        }
    }
}

/*
 * Component whose Start and Update methods are empty, doing nothing.
 */
using UnityEngine;

namespace PaidShop
{
    public class PaidShopIndexCell : MonoBehaviour
    {
        void Start()
        {

        }

        void Update()
        {

        }
    }
}

/*
 * Declares an empty MonoBehaviour with no fields or behaviour.
 */
using WELRINOR;
using UnityEngine;
using UnityEngine.EventSystems;

namespace WELRINOR
{
    public class ShopBtn : MonoBehaviour
    {

    }
}

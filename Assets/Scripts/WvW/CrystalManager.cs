/*
 * Holds a crystal balance that FluctuateCrystal adds to with no bounds check, so a negative value
 * lowers it.
 */
using UnityEngine;

namespace WvW
{
    public class CrystalManager
    {
        int m_crystal = 0;

        public int crystal{
            get { return m_crystal; }
        }

        public void FluctuateCrystal(int value){
            m_crystal += value;
        }
    }
}

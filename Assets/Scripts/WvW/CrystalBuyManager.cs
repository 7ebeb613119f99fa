/*
 * Sells crystals for money. Callers set the crystal count and both managers through the setters,
 * then call Initialize to load the exchange rate from constant data. BuyCrystal then debits the
 * money manager and, only if that succeeds, credits the crystal manager. Without Initialize the
 * rate stays at 1.0.
 */
using UnityEngine;
using System.Globalization;

namespace WvW
{
    public class CrystalBuyManager
    {
        int m_crystal_count = 0;
        float m_exchange_crystal_rate = 1.0f;

        MoneyManager m_money_manager = null;
        CrystalManager m_crystal_manager = null;

        public float exchange_crystal_rate{
            get { return m_exchange_crystal_rate; }
        }

        public int crystal_count {
            set { m_crystal_count = value; }
        }

        public MoneyManager money_manager{
            set { m_money_manager = value; }
        }

        public CrystalManager crystal_manager{
            set { m_crystal_manager = value; }
        }

        public void Initialize(){
            ConstElement data = GlobalResources.GLOBAL_RESOURCES.constData.Find(STR.CRYSTAL_RATE_CONST);
            if (data != null) {
                // A value that fails to parse leaves the rate at its default.
                float rate;
                if (float.TryParse(data.value[0], NumberStyles.Float, CultureInfo.InvariantCulture, out rate)) {
                    m_exchange_crystal_rate = rate;
                }
            }
        }

        /* クリスタル購入を行う */
        public void BuyCrystal(System.Action<ServerApiResult> dst)
        {
            ServerApiResult result = ServerApiResult.FAILED;
            // The int cast truncates toward zero: 3 crystals at rate 1.5 gives 4.5 and a price of
            // 4.
            int price = (int)(m_crystal_count * m_exchange_crystal_rate);
            // Money is debited first so crystals are granted only after the payment was accepted.
            // On failure neither balance changes.
            if (m_money_manager.FluctuateMoeny(-price))
            {
                m_crystal_manager.FluctuateCrystal(m_crystal_count);
                result = ServerApiResult.SUCCEEDED;
            }
            // dst is called synchronously, with either outcome.
            dst(result);
        }
    }
}

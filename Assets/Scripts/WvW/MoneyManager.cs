/*
 * Holds the player's money. UpdateStart replaces it with the server's value, and FluctuateMoeny
 * adjusts it locally but refuses any change that would leave it below zero.
 */
using UnityEngine;

namespace WvW
{
    public class MoneyManager
    {
        int m_money = 0;

        public int money{
            get { return m_money; }
        }

        /* 更新を始める */
        public Coroutine UpdateStart(System.Action dst)
        {
            var request = new ChrStatRequestPacket();
            // The counter is raised before the request and lowered in the response handler, so it
            // stays raised while the exchange is pending.
            ConnectCounter.GetInstance().PlusCount();
            return NetManager.inst.ExchangePacket((ChrStatResponsePacket response) => {
                ConnectCounter.GetInstance().MinusCount();
                this.m_money = response.inHaveMoney;
                // dst runs only after m_money holds the server value.
                dst();

            }, request);
        }

        public bool FluctuateMoeny(int value){
            int result = m_money + value;

            // Money 100 with value -150 gives -50, so the call returns false and money stays 100.
            if(result < 0){
                return false;
            }

            m_money = result;

            return true;

        }

    }
}

/*
 * Stops the linked rotor when a position marker's name carries the index this trigger waits for:
 * with stopOnIdx 4, the name "Pos_4" calls rot.gotStopRotor, while "Pos_2" does nothing.
 */
using UnityEngine;
using UnityEngine.UI;


namespace ZenmeVan
{
    public class BBPosReceiverTrigger : MonoBehaviour
    {

        public BBRotorController rot;
        public int stopOnIdx = -1;//-1 mean that the stop idx is defined in BBRotorController.idxForSpin



        void gotCollisionOnPosIdentifier(string _name)
        {
            string[] nameSplit = _name.Split('_');
            int tmpIdx = int.Parse(nameSplit[1]);
            if (tmpIdx == stopOnIdx)
            {
                rot.gotStopRotor();
            }
        }
    }

}

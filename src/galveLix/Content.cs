/*
 * Base for menu content blocks; onCloseEvent lets an owning panel react when a subclass closes.
 */
namespace galveLix
{   
    using UnityEngine;
    using System;
    
    public class Content : MonoBehaviour
    {
        //--------------------------------------
        // Variables
        //--------------------------------------

        public Action onCloseEvent;
    }
}

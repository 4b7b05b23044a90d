using UnityEngine;

namespace EvleVio
{
    public class RequestResponse
    {
        public int status;  //response status
        public string description; //response description
        public object data; //response original data
    }
}

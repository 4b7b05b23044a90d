/*
 * Client-side error codes: the 9000s cover request and response failures, and the 9100s cover
 * purchases.
 */
namespace EvleVio
{
    public class ErrorsID
    {
        public const int RESPONSECHECK_ERROR = 9000;
        public const int WWW_ERROR = 9001;
        public const int REQUEST_TIMEOUT = 9002;
        
        public const int PURCHASE_ERROR = 9100;
        public const int PURCHASE_CANCEL = 9101;
    }
}

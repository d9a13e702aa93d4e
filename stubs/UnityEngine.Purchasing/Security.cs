// Stand-in for Unity IAP receipt validation (UnityEngine.Purchasing.Security) and the per-project tangle
// classes its obfuscator generates. The validator accepts only receipts signed by the local store
// (Purchasing.cs) with the key GooglePlayTangle hands over; anything else throws IAPSecurityException.
using System;
using Newtonsoft.Json;

namespace UnityEngine.Purchasing.Security
{
    public class IAPSecurityException : Exception
    {
        public IAPSecurityException(string message) : base(message) { }
    }

    public interface IPurchaseReceipt { }

    public enum GooglePurchaseState { Purchased }

    public class GooglePlayReceipt : IPurchaseReceipt
    {
        public string productID { get; private set; }
        public GooglePurchaseState purchaseState { get; private set; }

        internal GooglePlayReceipt(string productID, GooglePurchaseState purchaseState)
        {
            this.productID = productID;
            this.purchaseState = purchaseState;
        }
    }

    public static class GooglePlayTangle
    {
        public static byte[] Data() { return (byte[])LocalStore.Key.Clone(); }
    }

    // No Apple store exists here, so there is no Apple root certificate.
    public static class AppleTangle
    {
        public static byte[] Data() { return new byte[0]; }
    }

    public class CrossPlatformValidator
    {
        private readonly byte[] googleKey;

        public CrossPlatformValidator(byte[] googlePublicKey, byte[] appleRootCert, string appBundleId)
        {
            googleKey = googlePublicKey;
        }

        public IPurchaseReceipt[] Validate(string unityIAPReceipt)
        {
            LocalStore.Receipt r = null;
            try
            {
                r = JsonConvert.DeserializeObject<LocalStore.Receipt>(unityIAPReceipt ?? string.Empty);
            }
            catch (JsonException)
            {
            }
            if (r == null || r.ProductId == null || r.Signature != LocalStore.Sign(googleKey, r.ProductId))
                throw new IAPSecurityException("Receipt is not signed by the store");
            return new IPurchaseReceipt[] { new GooglePlayReceipt(r.ProductId, GooglePurchaseState.Purchased) };
        }
    }
}

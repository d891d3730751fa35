// Stand-in for ZXing.Net.Mobile.Forms' camera scanner view (the camera is a device and is not here).
// The launcher and tests hand a scanned text to it through Deliver, which raises OnScanResult as the camera would.
using Xamarin.Forms;

namespace ZXing.Mobile
{
    public delegate void ScanResultDelegate(ZXing.Result result);
}

namespace ZXing.Net.Mobile.Forms
{
    public class ZXingScannerView : View
    {
        public event ZXing.Mobile.ScanResultDelegate OnScanResult;
        public bool IsScanning { get; set; }
        public bool IsAnalyzing { get; set; }

        /// <summary>Plays the camera: a code it reads is reported only while scanning and analysing.</summary>
        public bool Deliver(string text)
        {
            if (!IsScanning || !IsAnalyzing)
                return false;
            OnScanResult?.Invoke(new ZXing.Result(text, null, null, ZXing.BarcodeFormat.QR_CODE));
            return true;
        }
    }
}

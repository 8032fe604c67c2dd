// Stand-in for the third-party spinner control library (XCodersSpinnerControl): the fraction
// spinner, a Spinner that steps by tenths.
namespace XCodersSpinnerControl
{
    public class FractionSpinner : Spinner
    {
        public FractionSpinner()
        {
            Increment = 0.1;
        }
    }
}

using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.App;

namespace Utility
{
    /// <summary>
    /// Keeps one MemoryInfo. Its values change only when Refresh refills it.
    /// </summary>
    class RamManager
    {

        ActivityManager.MemoryInfo    memoryInfo;
        ActivityManager activityManager;
        Context context;


        /**
        * We first create an instance of the memory info, obtain the activity manager
        * from the system services of the passed context and fill the memory info.
        */
        public RamManager(Context context)
        {
            this.context = context;
            memoryInfo = new ActivityManager.MemoryInfo();
            activityManager = context.GetSystemService(Context.ActivityService) as ActivityManager;
            activityManager.GetMemoryInfo(memoryInfo);

        }

        /**
        * This method refreshses the activity manager to have refresh memory info
        * instance to get the available ram on the device.
        */
        public void Refresh()
        {
            activityManager = context.GetSystemService(Context.ActivityService) as ActivityManager;
            activityManager.GetMemoryInfo(memoryInfo);
        }

        /*
        * This method gets the total memory of the current device 
        * it divides the total ram instance obtained by 1048576 to get the 
        * total ram in the device in megabytes.
        * 1 MB = 1,048,576 bytes
        */
        public double GetTotalMemory()
        {
            // The long division truncates to whole megabytes before widening to double, so
            // 3,221,750,000 bytes gives 3072.
            return memoryInfo.TotalMem / 1048576L;
        }

        /**
        * This methods returns the value of the amount of ram available and
        * divides it by 1048576 to get the available memory on the device in megabytes.
        * 1 MB = 1,048,576 bytes
        */
        public double GetAvailMemory()
        {
            return memoryInfo.AvailMem / 1048576L;
        }

        /*
        * This method gets the percentage of memory available out of the total amount
        * of memory available in the device.
        */
        public float GetMemoryPercentage()
        {
            // Both operands are already whole megabytes: 1536 available of 3072 total gives 50.
            return (float)(GetAvailMemory() * 100.0 / GetTotalMemory());
        }

    }
}

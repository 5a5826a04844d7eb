/*
 * Forwards store opening to Context.UncleBill's billing method, passing null and true.
 */
namespace PriveLio.Store
{
	public static class UncleBill
	{
		public static void OpenStore()
		{
			Context.UncleBill.billingMethod.OpenStore(null, true);
		}
	}
}

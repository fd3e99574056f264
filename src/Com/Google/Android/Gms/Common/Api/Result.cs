/*
 * Declares the result contract with a status getter and a typed callback interface.
 */
namespace Com.Google.Android.Gms.Common.Api
{
	public interface Result
	{
		Status getStatus();
	}

    public interface ResultCallback<R> where R : Result
    {
        void onResult(R arg_Result_1);
    }
}

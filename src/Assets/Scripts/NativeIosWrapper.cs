/// <summary>
/// GetTimeSinceBoot always returns zero, and the constructor does nothing.
/// </summary>
public class NativeIosWrapper {
	public NativeIosWrapper() {
	}
	public long GetTimeSinceBoot(){
		long val = 0;
		return val;
	}

}

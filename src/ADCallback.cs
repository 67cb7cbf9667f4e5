/// <summary>
/// Rewarded-video callbacks for ADManager.showVideo(ADCallback, int); each gets the index given to showVideo.
/// </summary>
public interface ADCallback
{
    void onVideoComplete(int index);

    void onVideoFailed(int index);

    void onVideoClose(int index);

    void onVideoShow(int index);
}

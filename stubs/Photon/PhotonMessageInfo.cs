// Stand-in for Photon PUN classic (PhotonMessageInfo): passed to OnPhotonSerializeView, read by no script.
public class PhotonMessageInfo
{
}

// Stand-in for Photon PUN classic (PhotonLogLevel): how much PUN logs; the stand-in logs nothing either way.
public enum PhotonLogLevel
{
	ErrorsOnly
}

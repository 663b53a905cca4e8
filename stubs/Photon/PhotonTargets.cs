// Stand-in for Photon PUN classic (PhotonTargets): who an RPC goes to.
public enum PhotonTargets
{
	All,
	Others,
	MasterClient
}

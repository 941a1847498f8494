/*
 * Unity component that holds ad placement settings, each linking an ad type to the provider names
 * and ids that serve it, and flattens them into '#'-joined strings.
 */
using UnityEngine;
using System.Collections.Generic;

namespace BxLib.Ads
{
	public class AdNetworkIds : MonoBehaviour 
	{
		[System.Serializable]
		public class AdPlacement
		{
			[SerializeField] AdType m_placementId;
			[SerializeField] List<AdNetwork> m_networks = null;

			public AdType placementId {
				get { return m_placementId; }
				set { m_placementId = value; }
			}

			public List<AdNetwork> networks {
				get { return m_networks; }
				set { m_networks = value; }
			}
		}

		// 각 ad provider의 id정보를 저장한다.
		[System.Serializable]
		public class AdNetwork
		{
			[SerializeField] AdProviders m_name;
			[SerializeField] string m_id;

			public AdProviders name {
				get { return m_name; }
				set { m_name = value; }
			}

			public string id {
				get { return m_id; }
				set { m_id = value; }
			}
		}

		[SerializeField] List<AdPlacement> m_placements = null;
		public List<AdPlacement> placements {
			get { return m_placements; }
			set { m_placements = value; }
		}


		/// <summary>
		/// An empty array gives an empty string.
		/// </summary>
		public static string SerializeTestDevices(string[] testDevices)
		{
			List<string> list = new List<string>();
			list.AddRange(testDevices);
			return string.Join("#", list.ToArray());
		}

		/// <summary>
		/// Output is the placement count, then for each placement its type, its network count and
		/// each network's name and id; one placement with two networks gives
		/// count#type#2#name#id#name#id. Both lists must be assigned before calling.
		/// </summary>
		public string SerializeAdPlacements()
		{
			List<string> list = new List<string>();

			// total placements
			list.Add(m_placements.Count.ToString());
			
			foreach (AdPlacement placement in m_placements)
			{
				list.Add(placement.placementId.ToString());
				list.Add(placement.networks.Count.ToString());

				foreach (AdNetwork network in placement.networks)
				{
					list.Add(network.name.ToString());
					list.Add(network.id);
				}
			}
			// The counts come before their items so the flat sequence can be split back into
			// placements and networks.
			return string.Join("#", list.ToArray());
		}

	}
}

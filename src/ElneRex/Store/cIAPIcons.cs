/*
 * Serializable data containers that pair store items and currencies with icon textures assigned in
 * the Unity inspector. Each getter returns a stored field directly, so an unassigned texture comes
 * back as null.
 */
using UnityEngine;
using System.Runtime.CompilerServices;
using ElneRex;

namespace ElneRex.Store
{
	[System.Serializable]
	public class cIAPIcons 
	{
		public Texture2D m_Icon 		= null;					// A texture reference that will be assigned to this item pack
		public string m_SoomlaID		= string.Empty;			// The item's GUID Id from Soomla

		public cIAPIcons()
		{

		}
		
		public string GetSoomlaID()
		{
			return( m_SoomlaID );
		}

		public Texture2D GetTexture()
		{
			return( m_Icon );
		}

		/// <summary>
		/// The out overload returns the same reference as the parameterless GetTexture.
		/// </summary>
		public void GetTexture( out Texture2D tex )
		{
			tex = m_Icon;
		}
	}

	[System.Serializable]
	public class cCurrencyIcons 
	{
		public Texture2D	m_IconSmall 					= null;
		public Texture2D	m_IconMedium 					= null;
		public Texture2D	m_IconLarge 					= null;
		/// <summary>
		/// GetCurrencyName returns this field unchanged, and it stays empty unless set.
		/// </summary>
		[Tooltip("This should match the currency type name used in soomla")]
		public string 		m_CurrencyName					= string.Empty;

		public string GetCurrencyName()
		{
			return( m_CurrencyName );
		}

		/// <summary>
		/// Maps each of the three size values to its matching field. Any other value, such as an
		/// integer cast outside the enum, falls through to the default case and yields null.
		/// </summary>
		public Texture2D GetCurrencyIcon( cFatStoreManager.eCurrencyIconSizes iconSize )
		{
			switch( iconSize )
			{
				case cFatStoreManager.eCurrencyIconSizes.CURRENCY_ICON_SMALL: return( GetIconSmall() ); 
				case cFatStoreManager.eCurrencyIconSizes.CURRENCY_ICON_MEDIUM: return( GetIconMedium() ); 
				case cFatStoreManager.eCurrencyIconSizes.CURRENCY_ICON_LARGE: return( GetIconLarge() ); 
				default: break;
			}

			return( null );
		}

		public Texture2D GetIconSmall()
		{
			return( m_IconSmall );
		}

		public Texture2D GetIconMedium()
		{
			return( m_IconMedium );
		}

		public Texture2D GetIconLarge()
		{
			return( m_IconLarge );
		}
	}
}

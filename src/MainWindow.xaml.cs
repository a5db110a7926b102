using System.Collections.Generic; // List
using System.Collections.ObjectModel; // ObservableColletion
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace Midgard_Lernprogramm_wpf_v1
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Two-dimensional string tables; as fields they stay null until assigned, so any lookup
        /// before loading throws.
        /// </summary>
        string[,] aKlassen;
		
		string[,] aFähigkeiten;
		string[,] aGruppe;
		
		string [,] aZKlassen; string[,] aZKosten; string[,] aZauber; 
		
		string[,] aAKlassen;
		
		/// <summary>
		/// Instance int fields start at zero, so running totals such as iLSumGold begin from
		/// nothing without explicit setup.
		/// </summary>
		int iZKlassen, iSFLernkosten, iSTrainingskosten, iSGold, iFGold, iGoldmax, iSLETage, 
			iSTETage, iSTE, iElfKosten, 
			iFPP, iFzPP, iZPP, 
			iZLernkosten, iZGold, iZslGold, iZLE, 
			iID, iLSumGold, iLSumErfahrung, iLSumTage,iLIndex;
		string sAttribut, sMindWert;
		string [] sNZauber;
		
		int iRZauber; // Reichweite
		int iSZauber; // Selbst
		string sZauberspruch, sArt, sStufe, sAPVerbrauch, sZauber, sZauberdauer, sReichweite, sWirkungsziel,
			sWirkungsbereich, sWirkungsdauer, sUrsprung, sTyp, sProzess, sAgens, sReagens, sMaterial_Kosten;
		
		string sFähigkeit, sFWertvon, sFWertbis, sWZauber, sFKlasse, sZKlasse, sAKlasse, sAGrad, sAAusdauer, sAKosten, sAGold,
			sATage, sFRasse, sZRasse, sARasse, sRasse;
		
		bool bKRegel, bKZusatzzauber;
		bool bBeherrschen, bBewegen, bErkennen, bErschaffen, bFormen, bVerändern, bZerstören, bZRolle;
		
		/// <summary>
		/// Backing rows for the chosen-items list. Unlike the arrays above, it is created here, so
		/// it starts empty rather than null.
		/// </summary>
		List<Listensatz> dgTabelle = new List<Listensatz>();
    }
}

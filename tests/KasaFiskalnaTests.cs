/*
 * Tests a fiscal register record that is parsed from a semicolon-separated line and exported back
 * to one. It also tests the urgency level the record derives from the days left to its inspection
 * and its two flags.
 */
using System;
using SETUP.PrzegladyKasFiskalnych_Offline.Models;
using Xunit;

namespace PrzegladyKasFiskalnych.Tests
{
    public class KasaFiskalnaTests
    {
        /// <summary>
        /// There are twelve fields, each followed by a semicolon, with dates written with their
        /// time part. export_CSV must reproduce this line character for character.
        /// </summary>
        private const string m_wiersz = "SERWIS Jan Kowalski;12 345 67 89;KMO 0123456789;PO 987654321;PO 123456789;07.11.2023 00:00:00;30.11.2023 00:00:00;0;1;Suwałki;biuro@serwis.example;ul. Przykładowa 1;";

        [Fact]
        public void Wiersz_pliku_czytany_i_zapisany_zachowuje_pola()
        {
            KasaFiskalna kasa = new KasaFiskalna(m_wiersz);

            Assert.Equal("KMO 0123456789", kasa.m_Nazwa_kasy);
            Assert.Equal(new DateTime(2023, 11, 30), kasa.m_Data_Przegladu);
            Assert.Equal(1, kasa.m_kasa_zostala_zamknieta);
            Assert.Equal("ul. Przykładowa 1", kasa.m_miejsce_instalacji_kasy);
            Assert.Equal(m_wiersz, kasa.export_CSV());
        }

        /// <summary>
        /// With no flags, 8 days gives 0, 7 gives 1 and 3 gives 2. The not-interested flag gives 3
        /// even at 30 days, and the closed flag gives 4 even when the other flag is also set.
        /// </summary>
        [Theory]
        [InlineData(8, 0, 0, 0)]
        [InlineData(7, 0, 0, 1)]
        [InlineData(3, 0, 0, 2)]
        [InlineData(30, 1, 0, 3)]
        [InlineData(1, 1, 1, 4)]
        public void Pilnosc_zalezy_od_dni_do_przegladu_i_flag(int dni, int niezainteresowany, int zamknieta, int oczekiwany_ERROR)
        {
            // Half a day over the whole days, so TimeSpan.Days gives exactly dni.
            KasaFiskalna kasa = new KasaFiskalna("Klient", "", "Kasa", "UNI 1", "SER 1", DateTime.Today,
                DateTime.Now.AddDays(dni).AddHours(12), niezainteresowany, zamknieta, "Miasto", "klient@example.com", "sklep");

            Assert.Equal(dni, kasa.m_dni_do_przegladu);
            Assert.Equal(oczekiwany_ERROR, kasa.m_ERROR);
        }

        /// <summary>
        /// With only eleven fields the constructor indexes past the end of the split parts, and the
        /// exception propagates to the caller.
        /// </summary>
        [Fact]
        public void Wiersz_z_mniej_niz_12_polami_rzuca_wyjatek()
        {
            Assert.Throws<IndexOutOfRangeException>(() => new KasaFiskalna("Klient;;Kasa;UNI 1;SER 1;07.11.2023 00:00:00;30.11.2023 00:00:00;0;0;Miasto;klient@example.com"));
        }
    }
}

-- PDKS veritabanı: Brabevia'nın okuyup yazdığı tablolar ve kolonlar
CREATE TABLE Company (
    CompanyId INT IDENTITY(1,1) PRIMARY KEY,
    Unvan NVARCHAR(200), KisaUnvan NVARCHAR(100), CompanyNo NVARCHAR(50),
    Adres1 NVARCHAR(200), Adres2 NVARCHAR(200), Adres3 NVARCHAR(200), Sehir NVARCHAR(50), PostaKodu NVARCHAR(20),
    Eposta1 NVARCHAR(100), Eposta2 NVARCHAR(100), Telefon1 NVARCHAR(30), Telefon2 NVARCHAR(30), Telefon3 NVARCHAR(30),
    Fax NVARCHAR(30), Web NVARCHAR(100), SmtpHost NVARCHAR(100), SmtpPort NVARCHAR(10),
    EmailHesabi NVARCHAR(100), EmailSifre NVARCHAR(100), Themes NVARCHAR(50),
    Dil INT DEFAULT 0, UcretlendirmeGecerli INT DEFAULT 0, MaxCalismaSaati INT DEFAULT 0,
    MinFarklilikZamani INT DEFAULT 0, AyUzunlugu INT DEFAULT 0, YillikIzinKodu INT DEFAULT 0,
    IzinYilBaslangic1 INT DEFAULT 0, IzinYilBitis1 INT DEFAULT 0, IzinYilSure1 INT DEFAULT 0,
    IzinYilBaslangic2 INT DEFAULT 0, IzinYilBitis2 INT DEFAULT 0, IzinYilSure2 INT DEFAULT 0,
    IzinYilBaslangic3 INT DEFAULT 0, IzinYilBitis3 INT DEFAULT 0, IzinYilSure3 INT DEFAULT 0,
    RenkDevamsiz NVARCHAR(20), RenkErkenCikma NVARCHAR(20), RenkGecGelme NVARCHAR(20),
    LogTransaction INT DEFAULT 0, LogError INT DEFAULT 0,
    HareketYonlendirmeTip INT DEFAULT 0, HareketYonlendirme INT DEFAULT 0,
    HareketDegisimBelirt INT DEFAULT 0, HareketdeResim INT DEFAULT 0,
    OzelAlanBaslik1 NVARCHAR(50), OzelAlanBaslik2 NVARCHAR(50), OzelAlanBaslik3 NVARCHAR(50),
    OzelAlanBaslik4 NVARCHAR(50), OzelAlanBaslik5 NVARCHAR(50), OzelAlanBaslik6 NVARCHAR(50),
    OzelAlanBaslik7 NVARCHAR(50), OzelAlanBaslik8 NVARCHAR(50), OzelAlanBaslik9 NVARCHAR(50),
    OzelAlanBaslik10 NVARCHAR(50),
    PersonelTermYetki INT DEFAULT 0,
    EkAlanlar NVARCHAR(4000)
);

CREATE TABLE Personel (
    PersonelId INT IDENTITY(1,1) PRIMARY KEY,
    CompanyId INT NOT NULL,
    Adi NVARCHAR(50), Soyadi NVARCHAR(50),
    KartId NVARCHAR(20), YedekKartId NVARCHAR(20),
    SicilNo NVARCHAR(20), KimlikNo NVARCHAR(20),
    IsGirisTarihi DATETIME, IsCikisTarihi DATETIME,
    Ayrilmis INT DEFAULT 0,
    MaxCalismaSaati INT DEFAULT 0
);

CREATE TABLE PersonelTransaction (
    TransactionId INT IDENTITY(1,1) PRIMARY KEY,
    CompanyId INT NOT NULL,
    PersonelId INT NOT NULL,
    Tarih DATETIME NOT NULL,
    Yon INT,
    Aktif INT NOT NULL DEFAULT 0,
    Kaynak INT,
    TerminalId INT,
    Fonksiyon INT NOT NULL DEFAULT 0
);

CREATE INDEX IX_PersonelTransaction ON PersonelTransaction (PersonelId, Tarih);

CREATE TABLE Mesai (
    MesaiId INT IDENTITY(1,1) PRIMARY KEY,
    CompanyId INT NOT NULL,
    Tipi INT DEFAULT 0,
    KisaAdi NVARCHAR(20),
    Baslik NVARCHAR(100),
    NedenKartId NVARCHAR(20),
    Onaylama INT DEFAULT 0,
    ApToplamaDahil INT DEFAULT 0,
    Renk NVARCHAR(20)
);
